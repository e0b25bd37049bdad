/*
 * Builds an HTML mail template in a new temporary folder and sends it through EmbedMail to two
 * recipients, with a send the test expects to fail. It then checks the mail log rows that
 * SiteTests.LogRows finds by a unique marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DaldaTia.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DaldaTia.Tests
{
    public class EmbedMailTests
    {
        [Fact]
        public void FailedSendLogsEachRecipientWithTheError()
        {
            // Format "N" gives 32 hex digits with no hyphens. The value replaces [Name] in the
            // body, so only this run's log rows match.
            string marker = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), marker);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "logo.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            // The title is expected to become the subject. The three images cover a local file, an
            // absolute web address and a local file that doesn't exist.
            File.WriteAllText(Path.Combine(folder, "mail.htm"), "<html><head><title>Başlık</title></head><body>[Name]"
                + "<img src=\"logo.png\" /><img src='https://cdn.site.example/web.png' /><img src=\"missing.png\" /></body></html>");

            var embedMail = new EmbedMail(Path.Combine(folder, "mail.htm"));
            embedMail.ReplacementTable.Add("Name", marker);
            string errorStr;
            bool sent = embedMail.SendMail("web@agency.example", "Web Mail", new List<string> { "a@site.example", "b@site.example" }, "", "", out errorStr);
            // The folder is deleted before any assertion, so a failing assertion leaves no folder
            // behind.
            Directory.Delete(folder, true);

            Assert.False(sent);
            List<JObject> rows = SiteTests.LogRows(marker);
            Assert.Equal(new[] { "a@site.example", "b@site.example" }, rows.ConvertAll(row => (string)row["ToAddress"]));
            foreach (JObject row in rows)
            {
                Assert.Equal(0, (int)row["Sent"]);
                Assert.Equal("Başlık", (string)row["Subject"]);
                Assert.False(string.IsNullOrEmpty((string)row["ErrorMessage"]));
                string body = (string)row["Body"];
                // The existing image becomes a content id and the web address stays with its
                // single quotes dropped. The missing file gets a _XXX_ prefix.
                Assert.Contains("<img src=\"cid:ContentId_0\" />", body);
                Assert.Contains("<img src=https://cdn.site.example/web.png />", body);
                Assert.Contains("<img src=\"_XXX_missing.png\" />", body);
            }
        }
    }
}

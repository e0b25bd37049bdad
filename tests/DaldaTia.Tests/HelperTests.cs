using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DaldaTia.Helpers;
using DaldaTia.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DaldaTia.Tests
{
    public class HelperTests
    {
        [Fact]
        public void TcDogrulaChecksLengthDigitsAndCheckDigits()
        {
            Assert.True("10000000146".TcDogrula());
            Assert.False("10000000147".TcDogrula());
            Assert.False("1000000014".TcDogrula());
            Assert.False("1000000014a".TcDogrula());
        }

        [Fact]
        public void TelDogrulaMatchesPhoneNumbers()
        {
            Assert.True("0212 555 12 34".TelDogrula());
            Assert.False("12-34".TelDogrula());
        }

        [Fact]
        public void IsValidEmailAddressChecksFormat()
        {
            Assert.True("ali.veli@site.example.com".IsValidEmailAddress());
            Assert.False("ali.veli@site".IsValidEmailAddress());
        }

        [Fact]
        public void GetToMailSplitsAndTrims()
        {
            Assert.Equal(new List<string> { "a@site.example", "b@site.example", "" }, General.GetToMail("FormToMailTest"));
        }

        [Fact]
        public void ReCaptchaValidateAsksTheVerifyService()
        {
            Assert.True(General.ReCaptchaValidate("visitor-token"));
            Assert.False(General.ReCaptchaValidate(""));


            // A second domain whose settings carry a wrong secret.
            string configFile = Path.GetTempFileName();
            File.WriteAllText(configFile, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("local-recaptcha-secret", "wrong-secret"));
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile };
            AppDomain domain = AppDomain.CreateDomain("wrong-secret", null, setup);
            try
            {
                domain.DoCallBack(ValidateInThisDomain);
                Assert.False((bool)domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(configFile);
            }
        }

        private static void ValidateInThisDomain()
        {
            AppDomain.CurrentDomain.SetData("result", General.ReCaptchaValidate("visitor-token"));
        }

        [Fact]
        public void JsonNetResultWritesApiModelAsJson()
        {
            var output = new StringWriter();
            var response = new HttpResponse(output);
            var context = new ControllerContext { HttpContext = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), response)) };
            var model = new ApiModel { Id = 7, CreatedAt = new DateTime(2024, 1, 31), Title = "Başlık", Content = "<p>x</p>", Url = "/haber" };

            new JsonNetResult(model).ExecuteResult(context);

            Assert.Equal("application/json", response.ContentType);
            JObject json = JObject.Parse(output.ToString());
            Assert.Equal(new[] { "ID", "createdAt", "title", "content", "url" }, json.Properties().Select(p => p.Name));
            Assert.Equal(7, (int)json["ID"]);
            Assert.Equal("Başlık", (string)json["title"]);

            output.GetStringBuilder().Clear();
            new JsonNetResult(null).ExecuteResult(context);
            Assert.Equal("", output.ToString());
        }
    }
}

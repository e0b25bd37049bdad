/*
 * Unit tests for the helper methods: the TcDogrula and TelDogrula checks, e-mail format, splitting
 * a configured recipient list, captcha verification and the JSON action result. The captcha test
 * also reruns the check in a second application domain whose configuration file holds a different
 * secret. The JSON test drives the result through small HttpContextBase and HttpResponseBase
 * subclasses that capture the content type and output.
 */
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
            // The first two strings differ only in their last digit, so that digit decides. A
            // ten-character string and one containing a letter are refused.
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
            // The expected trailing empty entry shows that empty pieces of the configured list are
            // kept, not dropped.
            Assert.Equal(new List<string> { "a@site.example", "b@site.example", "" }, General.GetToMail("FormToMailTest"));
        }

        [Fact]
        public void ReCaptchaValidateAsksTheVerifyService()
        {
            // The verify service named in the test configuration accepts visitor-token and refuses
            // an empty response.
            Assert.True(General.ReCaptchaValidate("visitor-token"));
            Assert.False(General.ReCaptchaValidate(""));

            // Mono's settings can't be changed at run time: a second domain reads a wrong secret.
            string configFile = Path.GetTempFileName();
            // This domain's configuration is copied with its secret value swapped, because
            // settings already read here can't be changed.
            File.WriteAllText(configFile, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("local-recaptcha-secret", "wrong-secret"));
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configFile };
            AppDomain domain = AppDomain.CreateDomain("wrong-secret", null, setup);
            try
            {
                // DoCallBack runs the check inside the new domain. The result returns through
                // SetData and GetData because the two domains share no objects.
                domain.DoCallBack(ValidateInThisDomain);
                Assert.False((bool)domain.GetData("result"));
            }
            finally
            {
                // Unloading in finally keeps the domain and the temporary file from outliving a
                // failed assertion.
                AppDomain.Unload(domain);
                File.Delete(configFile);
            }
        }

        /// <summary>
        /// The method is static, so the delegate carries no test instance into the other domain.
        /// </summary>
        private static void ValidateInThisDomain()
        {
            AppDomain.CurrentDomain.SetData("result", General.ReCaptchaValidate("visitor-token"));
        }

        [Fact]
        public void JsonNetResultWritesApiModelAsJson()
        {
            var response = new Response();
            var context = new ControllerContext { HttpContext = new Context { Answer = response } };
            var model = new ApiModel { Id = 7, CreatedAt = new DateTime(2024, 1, 31), Title = "Başlık", Content = "<p>x</p>", Url = "/haber" };

            new JsonNetResult(model).ExecuteResult(context);

            Assert.Equal("application/json", response.ContentType);
            JObject json = JObject.Parse(response.Output.ToString());
            // Checks both the property names and their serialized order.
            Assert.Equal(new[] { "ID", "createdAt", "title", "content", "url" }, json.Properties().Select(p => p.Name));
            Assert.Equal(7, (int)json["ID"]);
            Assert.Equal("Başlık", (string)json["title"]);

            response = new Response();
            context.HttpContext = new Context { Answer = response };
            // A null model writes nothing at all, not even the word null.
            new JsonNetResult(null).ExecuteResult(context);
            Assert.Equal("", response.Output.ToString());
        }

        // System.Web's own HttpContext would switch Mono's ConfigurationManager to the web
        // configuration, hiding this assembly's App.config from the other tests.
        private class Context : HttpContextBase
        {
            public Response Answer;
            public override HttpResponseBase Response => Answer;
        }

        /// <summary>
        /// Keeps the output in a StringWriter and stores whatever content type the result sets, so
        /// both can be read after ExecuteResult.
        /// </summary>
        private class Response : HttpResponseBase
        {
            private readonly TextWriter _output = new StringWriter();
            public override string ContentType { get; set; }
            public override TextWriter Output => _output;
        }
    }
}

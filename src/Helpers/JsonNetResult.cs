/*
 * An MVC action result that writes Data to the response as JSON using Json.NET with the configured
 * settings and formatting. The constructors chain down to the parameterless one. It sets
 * Formatting.None and empty serializer settings before the data and formatting are applied.
 */
using Newtonsoft.Json;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace DaldaTia.Helpers
{
    public class JsonNetResult : ActionResult
    {
        public Encoding ContentEncoding { get; set; }
        public string ContentType { get; set; }
        public object Data { get; set; }

        public JsonSerializerSettings SerializerSettings { get; set; }
        public Formatting Formatting { get; set; }

        public JsonNetResult(object data, Formatting formatting)
            : this(data)
        {
            Formatting = formatting;
        }

        public JsonNetResult(object data)
            : this()
        {
            Data = data;
        }

        public JsonNetResult()
        {
            Formatting = Formatting.None;
            SerializerSettings = new JsonSerializerSettings();
        }

        public override void ExecuteResult(ControllerContext context)
        {
            HttpResponseBase response = context.HttpContext.Response;

            // The content type defaults to application/json when none is set.
            response.ContentType = !string.IsNullOrEmpty(ContentType) ? ContentType : "application/json";

            if (ContentEncoding != null)
            {
                response.ContentEncoding = ContentEncoding;
            }

            // Null Data sends only the headers, with an empty body rather than the text null.
            if (Data == null)
            {
                return;
            }

            JsonTextWriter jsonTextWriter = new JsonTextWriter(response.Output)
            {
                Formatting = Formatting
            };

            JsonSerializer jsonSerializer = JsonSerializer.Create(SerializerSettings);
            jsonSerializer.Serialize(jsonTextWriter, Data);

            // Flushes without closing, so response.Output stays usable for the rest of the
            // pipeline.
            jsonTextWriter.Flush();
        }
    }
}

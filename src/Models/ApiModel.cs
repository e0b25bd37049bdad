/*
 * Data shape for JSON items, mapping its properties to the keys ID, createdAt, title, content and
 * url when Json.NET reads or writes them.
 */
using Newtonsoft.Json;
using System;

namespace DaldaTia.Models
{
    public class ApiModel
    {
        [JsonProperty("ID")]
        public int Id { get; set; }

        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        
    }
}

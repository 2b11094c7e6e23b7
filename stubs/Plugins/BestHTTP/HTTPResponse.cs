// Stand-in for the BestHTTP plugin's HTTPResponse: the status, headers and body of a real
// HttpClient answer. IsSuccess is 2xx or 304, as in the plugin; DataAsText decodes the body as
// UTF-8 and DataAsTexture2D loads it into a new Texture2D.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace BestHTTP
{
    public class HTTPResponse
    {
        string text;
        Texture2D texture;

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }
        public Dictionary<string, List<string>> Headers { get; private set; }

        internal HTTPResponse(HttpResponseMessage answer, byte[] data)
        {
            StatusCode = (int)answer.StatusCode;
            Message = answer.ReasonPhrase ?? "";
            Data = data ?? new byte[0];
            Headers = new Dictionary<string, List<string>>(System.StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, IEnumerable<string>> h in answer.Headers.Concat(answer.Content.Headers))
            {
                Headers[h.Key] = h.Value.ToList();
            }
        }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public string DataAsText
        {
            get { return text ?? (text = Encoding.UTF8.GetString(Data)); }
        }

        public Texture2D DataAsTexture2D
        {
            get
            {
                if (texture == null)
                {
                    texture = new Texture2D(0, 0);
                    texture.LoadImage(Data);
                }
                return texture;
            }
        }
    }
}

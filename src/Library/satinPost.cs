/*
 * Collects form fields and posts them URL-encoded to the address in SATIN_URL, or to a localhost
 * default. Progress, the response and any error are reported through the log callback.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Library
{
    public class satinPost
    {
        private Dictionary<string, string> fields = new Dictionary<string, string>();

        public void add(string name, string value)
        {
            // Adding a name again overwrites its earlier value.
            fields[name] = value;
        }

        public int post(Action<string> log)
        {
            var url = Environment.GetEnvironmentVariable("SATIN_URL") ?? "http://localhost:8080/";
            log("Post to " + url);
            try
            {
                using var client = new HttpClient();
                var r = client.PostAsync(url, new FormUrlEncodedContent(fields)).GetAwaiter().GetResult();
                log("Status " + (int)r.StatusCode + ": " + r.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                // The call blocks until the response arrives. It returns 0 on success, the HTTP
                // status code on failure, and -1 when an exception is thrown.
                return r.IsSuccessStatusCode ? 0 : (int)r.StatusCode;
            }
            catch (Exception e)
            {
                log("Error: " + e.Message);
                return -1;
            }
        }
    }
}

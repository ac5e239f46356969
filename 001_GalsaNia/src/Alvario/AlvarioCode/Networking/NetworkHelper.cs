/*
 * Tests a URL with a HEAD request and a 15-second timeout, returning true only for status 200.
 * Every other outcome gives false: a malformed string, a relative string that passes the format
 * check but fails in the Uri constructor, an error status or timeout thrown by GetResponse, or any
 * other exception.
 */
using System;
using System.Net;
using UnityEngine;

namespace Alvario.AlvarioCode.Networking
{
    public static class NetworkHelper
    {
        public static bool IsUrlReachable(string url)
        {
            try
            {
                if (!Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute))
                {
                    return false;
                }

                var uri = new Uri(url);

                var webRequest = WebRequest.Create(uri);
                webRequest.Timeout = 15000;
                webRequest.Method = "HEAD";
                
                using (var response = (HttpWebResponse) webRequest.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

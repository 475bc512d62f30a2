/*
 * Holds the application's single main-window reference and a helper that POSTs a UTF-8 string body
 * and returns the UTF-8 response text. The static initializer creates the instance eagerly, and
 * callers reach it through GetInstance.
 */
using System;
using System.Text;
using System.Windows;
using System.Net;
using System.IO;

namespace EasyPay.Model
{
    public sealed class MainWindowSingletonProvider
    {
        private static readonly MainWindowSingletonProvider singleInstance = new MainWindowSingletonProvider();

        private MainWindowSingletonProvider() { }

        public static MainWindowSingletonProvider GetInstance => singleInstance;

        public Window MainWindow { get; set; }

        public string SendHttpRequest(string url, string data, string contentType)
        {
            StreamReader reader = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // A fresh CookieContainer per call means no cookies carry over between requests.
                request.CookieContainer = new CookieContainer();
                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                request.Method = "POST";
                request.ContentType = contentType;
                byte[] b = Encoding.UTF8.GetBytes(data);
                // ContentLength is set from the encoded byte count before the body stream is
                // opened, e.g. a 3-character Chinese string is 9 UTF-8 bytes.
                request.ContentLength = b.Length;
                Stream stream = request.GetRequestStream();
                stream.Write(b, 0, b.Length);
                stream.Close();
                reader = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream(), Encoding.UTF8);
                string content = reader.ReadToEnd();
                reader.Close();
                return content;
            }
            catch (WebException ex)
            {
                string result = "";
                var response = ex.Response;
                // A WebException with no response, such as a connection failure, is rethrown as
                // is; otherwise the server's error body becomes the message of a plain Exception.
                if (response == null) throw;
                using (var r = response)
                {
                    using (var responseStream = r.GetResponseStream())
                    {
                        using (var responseReader = new StreamReader(responseStream))
                        {
                            result = responseReader.ReadToEnd();
                        }
                    }
                }
                throw new Exception(result);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
    }
}

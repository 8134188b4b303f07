/*
 * Extension methods that read a whole HttpWebResponse body. ResponseBody copies the response
 * stream into memory in 2048-byte chunks and returns the bytes. Both ResponseText overloads decode
 * those bytes, with UTF-8 as the default, and pass on null when reading failed.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Runtime.CompilerServices;


namespace MailSend.Other {

    public static class ExtHttpWebResponse {

        public static byte[] ResponseBody(this HttpWebResponse response) {
            if(response == null) {
                throw new ArgumentNullException("response");
            }

            try {
                MemoryStream stream = new MemoryStream();
                using(Stream rs = response.GetResponseStream()) {

                    byte[] b = null;
                    int i = 0;
                    do {
                        b = new byte[1024 * 2];
                        // Read returns 0 at the end of the stream, which ends the loop, and only
                        // the i bytes actually read are copied.
                        i = rs.Read(b, 0, 1024 * 2);
                        stream.Write(b, 0, i);
                    } while(i > 0);
                }
                return stream.ToArray();
            }catch {
                // Any read failure yields null instead of an exception, and ResponseText passes
                // that null on.
                return null;
            }

        }

        public static string ResponseText(this HttpWebResponse response) {
            if(response == null) {
                throw new ArgumentNullException("response");
            }

            return response.ResponseText(Encoding.UTF8);
        }

        public static string ResponseText(this HttpWebResponse response, Encoding e) {
            if(response == null) {
                throw new ArgumentNullException("response");
            }

            if(e == null) {
                throw new ArgumentNullException("e");
            }

            byte[] body = response.ResponseBody();
            return body == null ? null : e.GetString(body);
        }
    }
}

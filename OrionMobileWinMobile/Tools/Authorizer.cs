/*
 * Builds an HTTP Digest Authorization header value from a challenge string passed to the
 * constructor. GetAuthorizationRequest pulls realm, nonce and qop out of that text through
 * GetSubParam. It then hashes the credentials and the GET request line with MD5 through
 * GetHashStringHex, and combines them with the nonce, a fixed count and a time-based client nonce
 * into the response field.
 */
using System;
using System.Text;
using System.Security.Cryptography;

using System.IO;


namespace OrionMobileWinMobile.Tools
{
    public class Authorizer
    {
        #region VARIABLES
        private string _params = "";
        #endregion        

        #region PUBLIC FUNCTIONS
        public Authorizer(string authParams)
        {
            _params = authParams;
        }

        public string GetAuthorizationRequest(string nurl, string login, string password)
        {            
            string response = "";
            // The caller's path is the digest uri, whatever domain the challenge names.
            string qop = this.GetSubParam("qop");
            string nonce = this.GetSubParam("nonce");
            string opaque = this.GetSubParam("opaque");
            string realm = this.GetSubParam("realm");
            response = "Digest ";
            response += "username=\"" + login + "\", ";
            response += "realm=\"" + realm + "\", ";
            response += "qop=\"" + qop + "\", ";
            response += "algorithm=\"MD5\", ";
            response += "uri=\"" + nurl + "\", ";
            response += "nonce=\"" + nonce + "\", ";
            // The nonce count is fixed at 00000001 for every header this method builds.
            string nc = "00000001";
            response += "nc=" + nc + ", ";
            DateTime now = DateTime.Now;
            // The "u" format ends in Z; dropping that last character and hashing the rest gives a
            // 32-hex-digit client nonce that changes each second.
            String cnonce = String.Format("{0:u}", now);
            cnonce = cnonce.Substring(0, cnonce.Length - 1);            
            cnonce = this.GetHashStringHex(cnonce);
            response += "cnonce=\"" + cnonce + "\", ";
            string fullResponse;
            // HA1 = MD5(login:realm:password) and HA2 = MD5(GET:uri), and the response is
            // MD5(HA1:nonce:nc:cnonce:qop:HA2), all in lowercase hex.
            string hashDigest1 = login + ":" + realm + ":" + password;
            string hashDigest2 = "GET:" + nurl;
            string hashDigest3 = nonce + ":" + nc + ":" + cnonce + ":" + qop;
            hashDigest3 += ":" + this.GetHashStringHex(hashDigest2);
            string hashDigest1Encoded = this.GetHashStringHex(hashDigest1);
            fullResponse = this.GetHashStringHex(hashDigest1Encoded + ":" + hashDigest3);
            response += "response=\"" + fullResponse + "\"";
            return response;
        }
        #endregion
        #region PRIVATE FUNCTIONS
        /// <summary>
        /// Returns the value after "name=", up to the next comma, CRLF or end of text, with
        /// surrounding quotes removed; returns "" when the name is absent. A quoted value that
        /// contains a comma is cut at that comma, so of qop="auth,auth-int" the first, auth, is
        /// taken.
        /// </summary>
        private string GetSubParam(string paramName)
        {
            string result = "";
            // The first occurrence of name= in the text is used. startPos then points at its
            // equals sign, and the value runs to the next comma, else the next CRLF, else the end.
            int startIndex = _params.IndexOf(paramName + "=");
            if (startIndex != -1)
            {
                int startPos = _params.IndexOf("=", startIndex+1);
                int endPos = _params.IndexOf(",", startPos + 1);
                if (endPos == -1) endPos = _params.IndexOf("\r\n", startPos + 1);
                if (endPos == -1) endPos = _params.Length;
                string subString = _params.Substring(startPos + 1, endPos - startPos - 1);
                // For realm="x" the cut text still has its quotes and yields x, while an unquoted
                // value such as MD5 is returned exactly as cut.
                startPos = subString.IndexOf("\"");
                endPos = subString.IndexOf("\"", startPos+1);
                if ((startPos != -1) && (endPos != -1))
                {
                    subString = subString.Substring(startPos + 1, endPos - startPos - 1);
                }
                else if (startPos != -1)
                {
                    subString = subString.Substring(startPos + 1);
                }
                result = subString;
            }
            return result;
        }

        /// <summary>
        /// Hashes the text's bytes in the system default encoding and writes each of the 16 hash
        /// bytes as two lowercase hex digits, giving 32 characters.
        /// </summary>
        private string GetHashStringHex(string inString)
        {
            string result = "";
            MD5 md5 = new MD5CryptoServiceProvider();
            MemoryStream stream = new MemoryStream(System.Text.Encoding.Default.GetBytes(inString));
            byte[] hashValue = md5.ComputeHash(stream);
            for (int i = 0; i < hashValue.Length; i++) result += hashValue[i].ToString("x2");
            return result;
        }
        #endregion
    }
}

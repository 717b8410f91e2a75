/*
 * Validates a license key string by checking a digital signature. The key text must hold a start
 * marker and an end marker, and the Base64 between them must decode to UTF-8 XML that carries an
 * XML signature. ValidateKey checks that signature against an RSA public key read from an embedded
 * resource and returns the name and number fields found in the XML. Decode turns every stored
 * constant into its runtime text.
 */
namespace IxreLix
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.Text;
    using System.Xml;

    internal class LicenseChecker
    {
        /// <summary>
        /// Spaces are removed and '-', ',' and '.' are mapped back to '/', '+' and '=' so the text
        /// becomes standard Base64. The decoded bytes are then shifted and read as ASCII.
        /// </summary>
        public static string Decode(string s)
        {
            s = s.Replace(" ", "").Replace('-', '/').Replace(',', '+').Replace('.', '=');
            byte[] bytes = Convert.FromBase64String(s);
            for (int i = 0; i < bytes.Length; i++)
            {
                // Byte arithmetic wraps modulo 256, so 250 becomes 1.
                bytes[i] += 7;
            }
            return Encoding.ASCII.GetString(bytes);
        }

        public static bool ValidateKey(string orig, out string name, out string num, out string error)
        {
            name = "";
            num = "";
            error = "";
            // This read sits outside any try, so a missing resource or bad key XML throws to the
            // caller; Save and Load catch it and show a message box.
            Stream manifestResourceStream = typeof(LicenseChecker).Assembly.GetManifestResourceStream(Decode("Pm d ta2 Ja Z0JnZW J nXl BabVxhJ 0JnX2gnYGJf"));
            StreamReader streamReader = new StreamReader(manifestResourceStream);
            string text = streamReader.ReadToEnd();
            streamReader.Close();
            RSACryptoServiceProvider rsacryptoServiceProvider = new RSACryptoServiceProvider();
            rsacryptoServiceProvider.FromXmlString(text);
            string text2 = Decode("JiYm GT5nbWtiWmcZQmdl YmdeGV BabV xhGUViX F5nbF4ZO2VoXGQZJiYm");
            string text3 = Decode("JiYmG T5n XRl oXxk, Z2 1 rYl pnGU JnZWJ n XhlQWm1cY Rl FY lx eZ2 xeGTtlaFxkGSYmJg..");
            int num2 = orig.IndexOf(text2);
            int num3 = orig.IndexOf(text3);
            // Both markers must be present and the start marker must come before the end marker,
            // otherwise nothing between them can be cut out.
            if (num2 == -1 || num3 == -1 || num2 > num3)
            {
                error = Decode("Umhua xll Y lxe Z2 x eGW Rechl i bB l n aG0Z b1plYl0 n GRlCbRlsYWh uZ V0ZZWhoZBl saG ZebWFiZ 2AZZWJkXhltYWJsMwYDBgM.") + text2 + Decode("BgM 6Wj tbPFw9X T 5eP19AYE FhQm J DY0Rk RWVGZkdnS GhJ aUpqS2tMbE 1tTm5P b1Bw UXF SclNz BgM6WjtbPFw9XT5eP19AYEFh QmJDY 0RkRWVGZ kdnSGhJaUp qS2t Mb E1 tTm 5Pb1BwUXFS clN zBgM6WjtbPF w9X T 5eP19AYEFhQ m JDY0RkRWVGZkdnSGhJaUpqS2tMbE1tTm5Pb1BwUXFSclNzBgM.") + text3;
                return false;
            }
            // Exception fallbacks make invalid UTF-8 throw, and the catch below turns that into an
            // error, instead of replacement characters being inserted silently.
            Encoding encoding = Encoding.GetEncoding(65001, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
            Encoding encoding2 = Encoding.GetEncoding(1252, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
            string xml;
            try
            {
                int num4 = num2 + text2.Length;
                orig = orig.Substring(num4, num3 - num4).Trim();
                byte[] bytes = Convert.FromBase64String(orig);
                xml = encoding.GetString(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                error = Decode("RWJcXmds XhlfWm JlXl0ZbWg ZXV 5 caF1eMxk.") + ex.Message;
                return false;
            }
            XmlDocument xmlDocument;
            try
            {
                xmlDocument = new XmlDocument();
                // With no resolver, loading never fetches external DTDs or entities.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xml);
            }
            catch (Exception ex2)
            {
                error = Decode("RWJcXmdsXh l d XlxoXV5dGUhEJ Rlbbm0Z X1 p iZV 5dGW1oGW l aa2xeGVFGRTMZ") + ex2.Message;
                return false;
            }
            try
            {
                SignedXml signedXml = new SignedXml(xmlDocument);
                // If no signature element exists, the indexer yields null and LoadXml throws; the
                // outer catch then reports the failure. Missing name or number elements fail the
                // same way.
                XmlNode xmlNode = xmlDocument.GetElementsByTagName(Decode("TGJgZ1ptbmte"), Decode("YW1ta T MoKHBwcCdwLCdo a2A o KykpKS g pMihxZmVdbGJgHA.."))[0];
                signedXml.LoadXml((XmlElement)xmlNode);
                name = xmlDocument.GetElementsByTagName(Decode("Z1pmXg.."))[0].InnerText;
                try
                {
                    // This repairs a name whose UTF-8 bytes were read as code page 1252; for
                    // example "Ã©" turns back into "é". When a character has no 1252 form, the
                    // fallback throws an ArgumentException subclass and the name is left as it
                    // was.
                    name = encoding.GetString(encoding2.GetBytes(name.ToCharArray()));
                }
                catch (ArgumentException)
                {
                }
                num = xmlDocument.GetElementsByTagName(Decode("bF5rYlpl"))[0].InnerText;
                string innerText = xmlDocument.GetElementsByTagName(Decode("XGhuZ20."))[0].InnerText;
                if (innerText != Decode("Kg.."))
                {
                    name = name + Decode("GSE.") + innerText + Decode("GW5 sX mtsIg..");
                }
                // The name and number are already filled in by this point, but CheckLicense uses
                // them only when true is returned.
                if (!signedXml.CheckSignature(rsacryptoServiceProvider))
                {
                    error = Decode("RW Jc XmdsXhl sY mBnW m 1u a14Zb1plYl1abWJoZx lfWmJlXl0n");
                    return false;
                }
                return true;
            }
            catch (Exception ex3)
            {
                error = Decode("RWJ cXmdsXhldXl xoXV5d GV pnXRl RR kUZaV prbF5dJRlbbm0ZX1 piZV 5dGW1oGW9 aZWJdWm1eMxk.") + ex3.Message;
                return false;
            }
        }
    }
}

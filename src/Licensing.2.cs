/*
 * Checks a registration key by taking the text between two marker strings, Base64-decoding it to
 * UTF-8 XML, and checking the XML signature in it against an RSA public key read from an assembly
 * resource. Every literal here is stored in Decode's encoded form and turned into text only at run
 * time. VerifyKey returns its results through name, num and error. It returns true only after the
 * signature check passes, and every other handled path sets error and returns false.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace IxreLix
{
	class Licensing
	{
    // String decipher
    public static string Decode(string s)
    {
      // The character mapping turns the literal back into standard Base64. Spaces are removed
      // first, so the spaces inside the literals make no difference.
      s = s.Replace(" ", "").Replace('-', '/').Replace(',', '+').Replace('.', '=');
      byte[] bytes = Convert.FromBase64String(s);
      // Each byte is shifted up by 7, and byte addition wraps around, so 250 becomes 1.
      for(int i = 0; i < bytes.Length; i++)
        bytes[i] += 7;
      // ASCII decoding turns any byte above 127 into '?'.
      return ASCIIEncoding.ASCII.GetString(bytes);
    }
    
    // Registration key check
		public static bool VerifyKey(string orig, out string name, out string num, out string error)
		{
			// Start fresh
			name = "";
			// Out parameters must be assigned on every path, including the early returns below.
			num = "";
			error = "";

			// Get RSA public key
			Stream resourceStream = typeof(Licensing).Assembly.
				GetManifestResourceStream(Decode("Pmdta2JaZ 0 JnZW JnXlBabVxhJ0J nX 2gnYGJf"));
			// VerifyKey catches nothing here, so a failure to read the resource or parse the key
			// propagates to the caller.
			StreamReader sr = new StreamReader(resourceStream);
			string publicKey = sr.ReadToEnd();
			sr.Close();
			RSACryptoServiceProvider verifier = new RSACryptoServiceProvider();
			// FromXmlString expects the key in RSAKeyValue XML form.
			verifier.FromXmlString(publicKey);

			// Check containment
			string start = Decode("JiYmGT5nbWt iWmc ZQ mdlYmde GVBab Vx h GUViXF5nbF4ZO2 VoXGQZJiYm");
			string end = Decode("JiYm GT5nXRloXxk,Z21rYlpnGUJnZWJnXh lQWm1cYRlFYlx eZ2xeGTt laFxkGSYmJg..");
			int startI = orig.IndexOf(start);
			int endI = orig.IndexOf(end);
			// IndexOf finds the first occurrence of each marker, and the start marker must come
			// before the end marker.
			if(startI == -1 || endI == -1 || startI > endI)
			{
				error = Decode("Umhu axll Yl xe Z 2xeGWRechl ibBl naG 0Z b1plYl0nGR lCbRlsYW huZV0ZZWhoZBl saG Zeb W FiZ2AZZWJkXhltYWJsMwYDBgM.") + start + Decode("BgM6WjtbP Fw9XT5eP 19 AY EFhQmJDY 0RkRWVGZ k dnSGhJaUpqS2 t MbE1tTm5P b1BwU XFSc lN zBg M6W j tbPFw9XT5e P1 9A Y EFhQmJDY0 RkRWVGZk dnSGhJaUpqS 2tMbE1tTm5Pb1BwUXFSclNzBg M6WjtbP Fw9XT5e P 19AYEFh Q m JDY0RkRWV GZkdnSGhJaUpqS2tMbE1tTm5Pb1BwUXFSclNzBgM.") + end;
				return false;
			}

			// Isolate the encoded section between the markers
			Encoding UTF8 = Encoding.GetEncoding(65001, new EncoderExceptionFallback(), new DecoderExceptionFallback());
			// The exception fallbacks make invalid bytes or characters throw instead of being
			// silently replaced; the round trip at the name depends on this.
			Encoding Latin1 = Encoding.GetEncoding(1252, new EncoderExceptionFallback(), new DecoderExceptionFallback());
			string signedRep;
			try
			{
				int start_plus = startI + start.Length;
				// The payload runs from the end of the start marker to the start of the end
				// marker. For example, with startI 10, a 30-character marker and endI 100, it
				// takes 60 characters from index 40.
				string b64 = orig.Substring(start_plus, endI - start_plus).Trim();
				byte[] b64data = Convert.FromBase64String(b64);
				signedRep = UTF8.GetString(b64data);
			}
			catch(Exception e)
			{
				error = Decode("R WJcX mdsXh lfWmJlXl0ZbWgZXV5c aF1eMxk.") + e.Message;
				return false;
			}

			// Then check validity of that
			XmlDocument xd;
			try
			{
				xd = new XmlDocument();
				// A null resolver stops LoadXml from fetching external DTDs or entities.
				xd.XmlResolver = null;
				xd.LoadXml(signedRep);
			}
			catch(Exception e)
			{
				error = Decode("R WJcXmdsX h l dXlxoX V5dGUhEJR lbbm0Z X 1piZV 5dGW1oGWla a2xeGVFGRTMZ") + e.Message;
				return false;
			}
			try
			{
				SignedXml verifyXd = new SignedXml(xd);

				// Any exception in this block, including one caused by a missing element, is
				// caught below and reported through error.
				XmlNode sigNode = xd.GetElementsByTagName(Decode("T GJgZ1ptbmte"), Decode("YW 1 taTMoKHBwcCdwLCdoa2AoKy kpKSgp Mi hxZ mVdbGJgHA.."))[0];
				verifyXd.LoadXml((XmlElement)sigNode);

        // Name
				name = xd.GetElementsByTagName(Decode("Z1pmX g.."))[0].InnerText;

        // Convert all chars back to UTF-8
        try
        {
          // The name's characters are encoded as Windows-1252 bytes and re-read as UTF-8, which
          // restores text whose UTF-8 bytes were stored as single characters. The fallback
          // exceptions derive from ArgumentException, so a name that fails either step is kept as
          // it was.
          name = UTF8.GetString(Latin1.GetBytes(name.ToCharArray()));
        }
        catch(ArgumentException) {}

        // Email
        num = xd.GetElementsByTagName(Decode("bF5rYlpl"))[0].InnerText;

				// See if "extra" exists and build complex string
				string extra = xd.GetElementsByTagName(Decode("XGhuZ 20."))[0].InnerText;
				// The extra text is wrapped around the name only when it differs from one fixed
				// value.
				if(extra != Decode("Kg.."))
					name = name + Decode("GSE.") + extra + Decode("GW5sX mtsIg..");

				// name and num are already filled in even when this check fails and the method
				// returns false.
				if(!verifyXd.CheckSignature(verifier))
				{
					error = Decode("RWJcXmdsXhl sYm BnW m1ua14 Z b1plYl1 abWJo Z xlfWmJlXl0n");
					return false;
				}

        return true;
			}
			catch(Exception e)
			{
				error = Decode("R WJc Xm dsXh ldXl x o XV5dG V pnXRlRRkUZaVprbF5d JRlbb m0 ZX 1piZV5dGW1oGW9aZWJdWm1eMxk.") + e.Message;
				return false;
			}
		}
  }
}

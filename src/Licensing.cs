/*
 * Decodes embedded strings and checks a signed licence key. CheckKey finds the text between two
 * decoded markers, base64-decodes it as strict UTF-8 XML, reads three elements into the outputs
 * and verifies the XML signature against an RSA key read from an embedded resource. Every literal,
 * including markers, element names and error texts, passes through Decode first. Handled failures
 * set error and return false.
 */
using Microsoft.VisualStudio.Shell;
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography.Xml;
using IxreLix;

namespace IxreLix
{
	// License key checking and string decoding
	class Licensing
	{
		/// <summary>
		/// Turns the stored text back into standard base64 by dropping spaces and mapping '-', ','
		/// and '.' to '/', '+' and '=', then shifts every decoded byte up by 7 and reads the result
		/// as ASCII.
		/// </summary>
		public static string Decode(string s)
		{
			s=s.Replace(" ","").Replace('-','/').Replace(',','+').Replace('.','=');
			byte[]array=Convert.FromBase64String(s);
			for (int i = 0; i < array.Length; ++i)
			{
				// Byte addition wraps, so 250 becomes 1.
				array[i]+=7;
			}
			return Encoding.ASCII.GetString(array);
		}

		// parse and verify a signed licence key
		public static bool CheckKey(string orig, out string name, out string num, out string error)
		{
			name="";
			num="";
			error="";

			// pull in public key resource
			Stream str=typeof(Licensing).Assembly.GetManifestResourceStream(Decode("Pmdta 2JaZ0J n ZWJnXlB a bVx hJ0J nX2gnYGJf"));
			StreamReader read=new StreamReader(str);
			string orkey=read.ReadToEnd();
			read.Close();

			RSACryptoServiceProvider csp=new RSACryptoServiceProvider();
			csp.FromXmlString(orkey);

			string start=Decode("JiYmGT5nbWtiWmc ZQmdlYmdeGV BabV xhGU ViXF5nbF4ZO2 VoXGQZJiYm");
			string end=Decode("JiY mG T5nXRloXxk,Z2 1rYl p nGUJ nZWJnXhlQWm1c YRlF Yl xeZ2xe GTt laFxkGSYmJg..");
			int startix=orig.IndexOf(start);
			int endix=orig.IndexOf(end);

			// if not found then invalid
			if (startix==-1 || endix==-1 || startix>endix)
			{
				error=Decode("U mh u axl l YlxeZ2x eGWRechlibBlnaG0Zb1plYl0nGRlCbRlsYWhuZ V0Z ZWh o ZB lsaG ZebWFiZ 2AZ ZWJkXhltYWJsMwYDBgM.") + start + Decode("BgM6Wjt bP F w9XT5eP19AY EFhQm JD Y0 R kRWVGZk dnS GhJ a UpqS2tMb E1tTm5 P b1BwU XFSc l NzBgM6WjtbPFw9XT5 eP19AYEFh Qm JD Y0 RkR WVGZkdnSG hJaUpq S 2tMbE1 tTm5Pb1BwU XFSclNzB gM6WjtbPFw 9XT5eP 1 9 AYE FhQmJDY 0RkRWVGZkdnSGhJaUpqS2tMbE1tTm5Pb1BwUXFSclNzBgM.") + end;
				return false;
			}

			string xml;
			// Exception fallbacks make invalid UTF-8 bytes throw instead of becoming replacement
			// characters, so a malformed payload reaches the catch below.
			System.Text.Encoding utf8=System.Text.Encoding.GetEncoding(65001, System.Text.EncoderFallback.ExceptionFallback, System.Text.DecoderFallback.ExceptionFallback);
			System.Text.Encoding win1252=System.Text.Encoding.GetEncoding(1252, System.Text.EncoderFallback.ExceptionFallback, System.Text.DecoderFallback.ExceptionFallback);
			try
			{
				// extract base64-payload and parse that as xml
				orig=orig.Substring(startix+start.Length, endix-(startix+start.Length)).Trim();
				byte[] bytes=Convert.FromBase64String(orig);
				xml=utf8.GetString(bytes, 0, bytes.Length);
			}
			catch (Exception except)
			{
				error=Decode("R WJcXm dsXhlfWmJlXl 0Zb WgZX V5caF1eMxk.")+except.Message;
				return false;
			}

			XmlDocument xdoc;
			try
			{
				xdoc = new XmlDocument();
				// With no resolver, loading does not fetch external entities or DTDs.
				xdoc.XmlResolver = null;
				xdoc.LoadXml(xml);
			} catch (Exception except)
			{
				error=Decode("RWJ cXmdsX hldXlxoXV5dGUhEJR lbb m0ZX1piZV5dGW1 oGWlaa2xeGVFGRTMZ")+except.Message;
				return false;
			}

			try
			{
				// load the signature and verify it
				SignedXml signedXml = new SignedXml(xdoc);
				// A missing element makes the indexer return null, and the resulting exception
				// ends in the outer catch.
				XmlNode sigNode = xdoc.GetElementsByTagName(Decode("TGJgZ1p tbmte"), Decode("YW1t aTMoKHBwcCdw LCdo a2A oKykpKSgpMihxZmVdbGJgHA.."))[0];
				signedXml.LoadXml((XmlElement)sigNode);
				name = xdoc.GetElementsByTagName(Decode("Z1pmXg.."))[0].InnerText;
				try
				{
					// Characters are turned into Windows-1252 bytes and read as UTF-8. If a
					// character has no 1252 byte, or the bytes are not valid UTF-8, the fallback
					// throws an ArgumentException-derived error and the name is kept.
					name = utf8.GetString(win1252.GetBytes(name.ToCharArray()));
				}
				catch (System.ArgumentException)
				{
					// if the above won't fit, keep it as is
				}
				num = xdoc.GetElementsByTagName(Decode("bF5rYlpl"))[0].InnerText;

				string kind = xdoc.GetElementsByTagName(Decode("XG huZ20."))[0].InnerText;
 				if (kind != Decode("Kg.."))
					name = name + Decode("GSE.") + kind + Decode("GW5sXmts Ig..");

				// The name and number outputs are already filled here, so they stay set even when
				// the signature check fails.
				if (!signedXml.CheckSignature(csp))
				{
					error=Decode("RWJcXmdsXh lsYmBnWm1ua14Zb 1p lYl1 a bWJoZx lfWmJlXl0n");
					return false;
				}
				else
					return true;
			} catch (Exception except)
			{
				error=Decode("RW JcXmdsX hldXlx oXV5 d G VpnXRlR RkUZ aVprbF 5 d JRlbbm0ZX1 piZV5dGW1 oGW9aZWJdWm1eMxk.")+except.Message;
				return false;
			}
		}
	}
}

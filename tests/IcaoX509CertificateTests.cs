/*
 * Tests ICAOCertificate parsing and signature checks on DER fixtures from a data folder beside the
 * test binary, comparing parsed fields with what X509Certificate2 reads from the same bytes. It
 * also tests the hex and ICAO transliteration helpers of DataCoverter. Parsed asserts that
 * parseCertificate returns 0, so every field test stops early on a parse error.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IcaoX509Certificate;
using Xunit;

namespace Security.Tests
{
	public class IcaoX509CertificateTests
	{
		static byte[] Der(string Name)
		{
			return File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", Name + ".der"));
		}

		static ICAOCertificate Parsed(string Name)
		{
			ICAOCertificate Cert = new ICAOCertificate(Der(Name));
			Assert.Equal(0, Cert.parseCertificate());
			return Cert;
		}

		[Fact]
		public void ParseFillsTheCertificateFields()
		{
			ICAOCertificate Cert = Parsed("sha256");
			byte[] IssuerName = new X509Certificate2(Der("ca")).SubjectName.RawData;

			Assert.Equal("0102A3", Cert.SerialNumber);
			Assert.Equal(2, Cert.SignatureAlgId);
			Assert.Equal(IssuerName, Cert.IssuerObjectRawData);
			// IssuerAndSerialNumber is the raw issuer name followed by the serial as a DER
			// INTEGER: serial 0102A3 becomes tag 02, length 03 and three bytes, hence the extra 5.
			Assert.Equal(IssuerName.Length + 5, Cert.IssuerAndSerialNumber.Length);
			Assert.Equal(new byte[] {0x02, 0x03, 0x01, 0x02, 0xA3}, Cert.IssuerAndSerialNumber.Skip(IssuerName.Length));
			Assert.Equal(0x30, Cert.SubjectPublicKeyInfo[0]);
			// The TBS part keeps its own header and starts right after the outer SEQUENCE's 4-byte
			// header.
			Assert.Equal(Der("sha256").Skip(4).Take(Cert.m_TBSCertificate.Length), Cert.m_TBSCertificate);
			Assert.Equal(256, Cert.m_SignatureValue.Length);
		}

		[Fact]
		public void ParseReadsPssAndDsaSignatureAlgorithms()
		{
			ICAOCertificate Pss = Parsed("pss");
			Assert.Equal(6, Pss.SignatureAlgId);
			Assert.Equal(0x30, Pss.SignatureAlgIdentifierParams[0]);
			Assert.Equal(Pss.SignatureAlgIdentifierParams.Length, 2 + Pss.SignatureAlgIdentifierParams[1]);

			ICAOCertificate Dsa = Parsed("dsa");
			Assert.Equal(7, Dsa.SignatureAlgId);
			Assert.Equal("0D5A", Dsa.SerialNumber);
			Assert.Null(Dsa.Modulus);
			Assert.Null(Dsa.PublicExp);
		}

		[Fact]
		public void ParseReadsTheSubjectRsaKey()
		{
			ICAOCertificate Issuer = Parsed("ca");
			RSAParameters Key = new X509Certificate2(Der("ca")).GetRSAPublicKey().ExportParameters(false);

			// The parsed modulus keeps DER's leading zero byte, 257 bytes for a 256-byte key, and
			// the exported .NET parameters drop it.
			Assert.Equal(257, Issuer.Modulus.Length);
			Assert.Equal(0, Issuer.Modulus[0]);
			Assert.Equal(Key.Modulus, Issuer.Modulus.Skip(1));
			Assert.Equal(Key.Exponent, Issuer.PublicExp);
		}

		[Fact]
		public void VerifySignChecksKeyContentAndAlgorithm()
		{
			ICAOCertificate Issuer = Parsed("ca");
			ICAOCertificate Cert = Parsed("sha256");

			Assert.True(Cert.verifySign(Issuer.Modulus, Issuer.PublicExp));
			// The certificate's own key fails, and so does the PSS certificate with the right key,
			// so verifySign depends on both the signer and the algorithm.
			Assert.False(Cert.verifySign(Cert.Modulus, Cert.PublicExp));
			Assert.False(Parsed("pss").verifySign(Issuer.Modulus, Issuer.PublicExp));

			Cert.m_TBSCertificate[Cert.m_TBSCertificate.Length - 1] ^= 1;
			Assert.False(Cert.verifySign(Issuer.Modulus, Issuer.PublicExp));
		}

		[Fact]
		public void ParseRejectsWhatItCannotRead()
		{
			// A version 1 TBS has no [0] version element
			Assert.Equal(-15, new ICAOCertificate(Der("v1")).parseCertificate());

			// sha256WithRSAEncryption's last OID byte made into one that no check knows
			byte[] Unknown = Der("sha256");
			// Offset is the 4-byte outer header, then the TBS, then the 2-byte algorithm SEQUENCE
			// header, then the 2-byte OID tag and length, then 8 bytes into the OID.
			int At = 4 + Parsed("sha256").m_TBSCertificate.Length + 2 + 2 + 8;
			Assert.Equal(0x0b, Unknown[At]);
			Unknown[At] = 0x0f;
			Assert.Equal(-3, new ICAOCertificate(Unknown).parseCertificate());
		}

		[Fact]
		public void DataCoverterWritesHex()
		{
			Assert.Equal("0A", DataCoverter.byte2String((byte)0x0A));
			Assert.Equal("AB01", DataCoverter.byte2String(new byte[] {0xAB, 0x01, 0xFF}, 2));
			Assert.Equal("FF", DataCoverter.decToHex(255));
			// decToHex pads to an even number of digits, but 0 stays a single 0.
			Assert.Equal("0FFF", DataCoverter.decToHex(4095));
			Assert.Equal("0", DataCoverter.decToHex(0));
		}

		[Fact]
		public void IcaoTranslitMapsToTheIcaoCharset()
		{
			Assert.Equal("MUELLER AASA STRASSE-ZOE", DataCoverter.ICAO_Translit("Müller Åsa Straße-Zoë"));
		}
	}
}

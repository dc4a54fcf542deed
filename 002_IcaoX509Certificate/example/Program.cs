/*
 * Reads two DER certificate files named on the command line and parses each with ICAOCertificate,
 * printing a few fields. It then checks the second certificate's signature against the first one's
 * RSA modulus and public exponent.
 */
using System;
using System.IO;
using IcaoX509Certificate;

namespace IcaoX509Certificate.Example
{
	///////////////////////////////////////////////////////////////////////////////////////
	// Parses an issuer's certificate and a certificate (DER files) and checks the
	// certificate's signature against the issuer's key
	class Program
	{
		static int Main(string[] args)
		{
			// Exit code 2 means the argument count was wrong; 0 means the check ran, whatever its
			// result.
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: IcaoX509Certificate.Example ISSUER.der CERTIFICATE.der");
				return (2);
			}

			ICAOCertificate Issuer = Show("issuer", File.ReadAllBytes(args[0]));
			ICAOCertificate Cert = Show("certificate", File.ReadAllBytes(args[1]));

			Console.WriteLine("signature checks: " + Cert.verifySign(Issuer.Modulus, Issuer.PublicExp));
			return (0);
		}


		static ICAOCertificate Show(string Name, byte[] Der)
		{
			ICAOCertificate Cert = new ICAOCertificate(Der);

			Console.WriteLine(Name + " parse: " + Cert.parseCertificate());
			Console.WriteLine(Name + " serial number: " + Cert.SerialNumber);
			Console.WriteLine(Name + " signature algorithm id: " + Cert.SignatureAlgId);
			// Modulus is null when the key is not RSA, as with a DSA certificate.
			Console.WriteLine(Name + " modulus length: " + (Cert.Modulus == null ? "none" : Cert.Modulus.Length.ToString()));
			return (Cert);
		}
	}
}

/*
 * Walks a DER-encoded X.509 certificate by hand, reading each tag and its length byte (short form,
 * 0x81 or 0x82 only) to pull out the signed TBSCertificate, serial number, issuer, subject RSA
 * key, signature algorithm and signature value, then checks the RSA signature against a
 * caller-supplied CA key. ICAOCertificate takes its bytes from the base X509Certificate. Its
 * parseCertificate passes the TBS part to TBSCertificate, the key to SubjectPublicKey and each BIT
 * STRING to BitStringObject, then copies their results into its own fields. parseCertificate must
 * run before the properties or verifySign give anything but null, zero or false. Failures come
 * back as negative codes or false. DataCoverter turns bytes into upper-case hex text and
 * transliterates names into plain capital letters.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;

namespace IcaoX509Certificate
{
	
	///////////////////////////////////////////////////////////////////////////////////////
	// The class corresponds with the BIT STRING object element of ICAO certificates
	internal class BitStringObject
	{
		/// <summary>
		/// Holds the content octets that follow the tag and length, including the leading
		/// unused-bits byte; stays null until parseObj succeeds.
		/// </summary>
		private byte[] m_BitString;
		private byte[] m_ObjRawData;


		///////////////////////////////////////////////////////////////////////////////
		// Byte array from the original ICAO certificate
		public BitStringObject (byte[] ObjectRawData)
		{
			// The input is copied, so later changes to the caller's array do not affect parsing.
			m_ObjRawData = new Byte[ObjectRawData.Length];
			ObjectRawData.CopyTo (m_ObjRawData,0);
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// This property returns the BIT STRING byte array
		public byte[] BitString
		{
			get {return (m_BitString);}
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// Extracts the BitString byte array; returns 0 on success or a negative error code
		public int parseObj ()
		{
			int arraylength = 0;

			try
			{
				// Only a BIT STRING tag (03) is accepted; any other first byte gives -1 before the
				// length is read.
				if (m_ObjRawData[0]!=0x03)
					return (-1);

				// Length (SHORT FORM)
				if (m_ObjRawData[1]<0x80) 
				{
					// Example: 03 03 00 AB CD gives length 3 and BitString 00 AB CD; content
					// starts right after the two header bytes.
					arraylength = m_ObjRawData[1];
					m_BitString = new Byte[arraylength];
					
					for (int i=0; i<arraylength; i++)
						m_BitString[i] = m_ObjRawData[i+2];

				}

				// Length (LONG FORM)
				else
				{
					// 129
					if (m_ObjRawData[1]==0x81) 
					{
						// With 0x81 a single length byte follows, so the content starts at index
						// 3.
						arraylength = m_ObjRawData[2];
						m_BitString = new Byte[arraylength];
					
						for (int i=0; i<arraylength; i++)
							m_BitString[i] = m_ObjRawData[i+3];
					}

					// 130
					else
					{
						if	(m_ObjRawData[1]==0x82) 
						{
							// Two big-endian length bytes: 03 82 01 01 gives 257 content bytes
							// starting at index 4. Length bytes of 0x83 and above reach the -2
							// branch.
							arraylength = 256*m_ObjRawData[2]+m_ObjRawData[3];
							m_BitString = new Byte[arraylength];
					
							for (int i=0; i<arraylength; i++)
								m_BitString[i] = m_ObjRawData[i+4];

						}
						else
							return (-2);
					}	
				}
			}

			catch
			{
				// A raw array shorter than its header or its declared length throws on indexing
				// and ends here as -3.
				return (-3);
			}

			return 0;
		}
	}


	///////////////////////////////////////////////////////////////////////////////////////
	// Class for ICAO certificates
	public class ICAOCertificate : X509Certificate
	{
		/// <summary>
		/// The whole DER certificate as returned by the base class; every offset in
		/// parseCertificate indexes into this array.
		/// </summary>
		private byte[] m_ObjRawData;
		private string m_SerialNumber;
		private byte[] m_Modulus = null;
		private byte[] m_PubExp = null;
		private byte[] m_IssuerObjRawData = null;
		private byte[] m_SubjectPublicKeyInfo = null;
		/// <summary>
		/// Signature bytes without the unused-bits byte when that byte is 00; set only by
		/// parseCertificate.
		/// </summary>
		public byte[] m_SignatureValue = null;
		/// <summary>
		/// The full TBSCertificate element, tag and length included, which is the byte run that
		/// verifySign hashes.
		/// </summary>
		public byte[] m_TBSCertificate = null;
		private byte[] m_IssuerAndSerialNumber = null;
		/// <summary>
		/// Values 1 to 8 name the matched signature algorithm in the order checked in
		/// parseCertificate; 0 means not yet parsed.
		/// </summary>
		public byte SignatureAlgId = 0;
		/// <summary>
		/// Set only for rsassaPss, holding the raw bytes that follow the OID inside the
		/// AlgorithmIdentifier.
		/// </summary>
		public byte[] SignatureAlgIdentifierParams = null;

		
		///////////////////////////////////////////////////////////////////////////////
		// The constructor calls the base constructor, X509Certificate
		public ICAOCertificate(byte[] cer):base (cer)
		{
			// No parsing happens here; callers must call parseCertificate before any parsed
			// property holds data.
			m_ObjRawData = GetRawCertData();
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// The Modulus property
		public byte[] Modulus
		{
			get {return (m_Modulus);}
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// The Exponent property
		public byte[] PublicExp
		{
			get {return (m_PubExp);}
		}
		
		
		///////////////////////////////////////////////////////////////////////////////
		// The Issuer data byte array
		public byte[] IssuerObjectRawData
		{
			get {return (m_IssuerObjRawData);}
		}
		

		///////////////////////////////////////////////////////////////////////////////
		// The IssuerAndSerialNumber data byte array
		public byte[] IssuerAndSerialNumber
		{
			get {return (m_IssuerAndSerialNumber);}
		}


		///////////////////////////////////////////////////////////////////////////////
		// The Subject Public Key Data array
		public byte[] SubjectPublicKeyInfo
		{
			get {return (m_SubjectPublicKeyInfo);}
		}		
		
		
		///////////////////////////////////////////////////////////////////////////////
		// The SerialNumber property
		public string SerialNumber
		{
			get {return (m_SerialNumber);}
		}
		
		
		///////////////////////////////////////////////////////////////////////////////
		// Parses the ICAO certificate
		public int parseCertificate()
		{
			int Ret = 0;
			int OffSet = 0, OffSet2 = 0, TempOffSet = 0;
			int arrayLength = 0;

			try
			{
				// Length (SHORT FORM)
				if (m_ObjRawData[1]<0x80) 
					OffSet = 2;

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[1]==0x81) 
						OffSet = 3;

					// Only the outer length byte is examined, to find where the TBSCertificate
					// starts: index 2, 3 or 4 for short form, 0x81 or 0x82. The outer tag itself
					// is not checked.
					if (m_ObjRawData[1]==0x82) 
						OffSet = 4;
				}


				// The first element inside the outer SEQUENCE must itself be a SEQUENCE (the
				// TBSCertificate); otherwise -1.
				if (m_ObjRawData[OffSet] != 0x30)
					return (-1); //could not parseCertificate. 1


				// This is the TB Certificate
				if (m_ObjRawData[OffSet+1] < 0x80) 
				{
					// arrayLength counts header plus content, so the copy keeps the whole element;
					// TempOffSet then points at the next element, the outer signature
					// AlgorithmIdentifier.
					arrayLength = m_ObjRawData[OffSet+1]+ 2;
					TempOffSet = OffSet+arrayLength;
					m_TBSCertificate = new Byte[arrayLength];

					for (int i=0; i<arrayLength; i++)
						m_TBSCertificate[i]= m_ObjRawData[OffSet+i];
				}

				// Length (LONG FORM)
				else
				{
					if (m_ObjRawData[OffSet+1] == 0x81) 
					{
						arrayLength = m_ObjRawData[OffSet+2] + 3;
						TempOffSet = OffSet+arrayLength;
						m_TBSCertificate = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							m_TBSCertificate[i]= m_ObjRawData[OffSet+i];
					}

					if (m_ObjRawData[OffSet+1] == 0x82) 
					{
						// Example: a TBS at offset 4 starting 30 82 03 10 gives 0x0310 + 4 = 788
						// bytes, and TempOffSet = 792.
						arrayLength = 256*m_ObjRawData[OffSet+2] + m_ObjRawData[OffSet+3] + 4;
						TempOffSet = OffSet + arrayLength;
						m_TBSCertificate = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							m_TBSCertificate[i]= m_ObjRawData[OffSet+i];
					}
				}



				// Get SerialNUmber, IssuerObjectRawData and SubjectPublicKeyInfo
				TBSCertificate TBSObject = new TBSCertificate(m_TBSCertificate);
				// Any nonzero code from TBSCertificate.parseObj is turned into -15, so its own
				// code is not passed on. If the TBS length byte matched none of the three forms,
				// m_TBSCertificate is null on a first call, the TBSCertificate constructor throws,
				// and the catch returns -6 before this point.
				Ret = TBSObject.parseObj();
				if (Ret != 0)
					return (-15);


				// Get the SerialNumber
				if (TBSObject.SerialNumber != null)
					m_SerialNumber = TBSObject.SerialNumber;


				// Get the Issuer
				m_IssuerObjRawData = TBSObject.IssuerObjRawData;
                
				// Get the IssuerAndSerialNumber
				m_IssuerAndSerialNumber = TBSObject.IssuerAndSerialNumber;

				// Get the SubjectPublicKeyInfo
				m_SubjectPublicKeyInfo = TBSObject.SubjectPublicKeyInfo;

				// Get the Modulus and the PublicExp of an RSA subject key
				parseSubjectPublicKey();


				///////////////////////////////////////////////////////////////////////
				// Get The Certificate Signature Algorithm
				if (m_ObjRawData[TempOffSet]!=0x30)
					return (-2);

				// lengthData is the AlgorithmIdentifier's content length, StartOID its first
				// content byte, and PositionAtEnd the byte just past it, where the signature BIT
				// STRING must begin.
				int lengthData=0;
				int StartOID=0;
				int PositionAtEnd=0;

				// Length (SHORT FORM)
				if (m_ObjRawData[TempOffSet+1] < 0x80) 
				{
					lengthData = m_ObjRawData[TempOffSet+1];
					StartOID = TempOffSet+2;
					// Example: 30 0D at TempOffSet gives lengthData 13, StartOID at TempOffSet+2
					// and OffSet2 at TempOffSet+15.
					PositionAtEnd = m_ObjRawData[TempOffSet+1]+ 2+TempOffSet;
					OffSet2 = PositionAtEnd;
				}

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[TempOffSet+1]==0x81) 
					{
						lengthData = m_ObjRawData[TempOffSet+2];
						StartOID = TempOffSet+3;
						PositionAtEnd = m_ObjRawData[TempOffSet+2]+3+TempOffSet;
						OffSet2 = PositionAtEnd;
					}
						

					if (m_ObjRawData[TempOffSet+1]==0x82) 
					{
						lengthData = 256*m_ObjRawData[TempOffSet+2]+m_ObjRawData[TempOffSet+3];
						StartOID = TempOffSet+4;
						PositionAtEnd = 256*m_ObjRawData[TempOffSet+2]+m_ObjRawData[TempOffSet+3]+4+TempOffSet;
						OffSet2 = PositionAtEnd;
					}
						
				}


				///////////////////////////////////////////////////////////////////////
				// Get the algorithm OID and the position of its parameters
				int OIDLength = 0;
				// ParamsOffSet is the first byte after the OID, and ParamsLength is how many
				// AlgorithmIdentifier content bytes remain for the parameters.
				int ParamsOffSet = 0;
				int ParamsLength = 0;
				byte[] OID = null;

				if (m_ObjRawData[StartOID]!=0x06)
					return (-3);

				// Length (SHORT FORM)
				if (m_ObjRawData[StartOID+1] <= 0x7F)
				{
					OIDLength = m_ObjRawData[StartOID+1];
					ParamsOffSet = StartOID+2+OIDLength;
					// Example: 30 0D 06 09, nine OID bytes, then 05 00 gives OIDLength 9 and
					// ParamsLength 13 - 2 - 9 = 2.
					ParamsLength = lengthData-2-OIDLength;
					OID = new Byte[OIDLength];

					for (int i=0; i<OIDLength; i++)
						OID[i] = m_ObjRawData[StartOID+2+i];
				}

				// Length (LONG FORM)
				else
				{
					if (m_ObjRawData[StartOID+1] == 0x81)
					{
						OIDLength = m_ObjRawData[StartOID+2];
						ParamsOffSet = StartOID+3+OIDLength;
						ParamsLength = lengthData-3-OIDLength;
						OID = new Byte[OIDLength];

						for (int i=0; i<OIDLength; i++)
							OID[i] = m_ObjRawData[StartOID+3+i];
					}

					else
					{
						if (m_ObjRawData[StartOID+1] == 0x82)
						{
							OIDLength = 256*m_ObjRawData[StartOID+2]+m_ObjRawData[StartOID+3];
							ParamsOffSet = StartOID+4+OIDLength;
							ParamsLength = lengthData-4-OIDLength;
							OID = new Byte[OIDLength];

							for (int i=0; i<OIDLength; i++)
								OID[i] = m_ObjRawData[StartOID+4+i];
						}

						else
							return (-3);
					}
				}


				// Check for algorithms
				byte[] sha1WithRSAEncryption= {0x2a,0x86,0x48,0x86,0xF7,0x0d,0x01,0x01,0x05}; 
				// These arrays hold the DER content bytes of each named OID; OID is compared
				// against them byte for byte, and the first match decides SignatureAlgId.
				byte[] sha256WithRSAEncryption= {0x2a,0x86,0x48,0x86,0xF7,0x0d,0x01,0x01,0x0b};
				byte[] sha384WithRSAEncryption= {0x2a,0x86,0x48,0x86,0xF7,0x0d,0x01,0x01,0x0c};
				byte[] sha512WithRSAEncryption= {0x2a,0x86,0x48,0x86,0xF7,0x0d,0x01,0x01,0x0d};
				byte[] sha224WithRSAEncryption= {0x2a,0x86,0x48,0x86,0xF7,0x0d,0x01,0x01,0x0e};
				byte[] rsassaPss= {0x2a,0x86,0x48,0x86,0xF7,0x0d,0x01,0x01,0x0a}; 
				byte[] sha1WithDSA_Signature= {0x2a,0x86,0x48,0xce,0x38,0x04,0x03}; 
				byte[] ECDSA = {0x2a,0x86,0x48,0xce,0x3d,0x04,0x01}; 

				// To compare
				bool ok;
				// correctAlg stops later checks once one OID has matched. Each check first
				// requires equal lengths, so the byte loop never reads past either array.
				bool correctAlg = false;
				int j;
 

				// First Check sha1WithRSAEncryption
				if (OID.Length==sha1WithRSAEncryption.Length)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != sha1WithRSAEncryption[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						// When exactly two parameter bytes follow the OID, -10 is returned only if
						// the first is not 05 and the second is not 00. Other parameter lengths,
						// such as 0 for an absent parameter, are not checked.
						if (ParamsLength==2)
							if (m_ObjRawData[ParamsOffSet]!= 0x05 && m_ObjRawData[ParamsOffSet+1]!=0x00)
								return (-10);

						// Ids 1 to 4 are the only ones verifySign maps to a hash name.
						SignatureAlgId = 1;
						correctAlg = true;
					}
				}


				// Second Check sha256WithRSAEncryption
				if (OID.Length==sha256WithRSAEncryption.Length && !correctAlg)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != sha256WithRSAEncryption[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						if (ParamsLength==2)
							if (m_ObjRawData[ParamsOffSet]!= 0x05 && m_ObjRawData[ParamsOffSet+1]!=0x00)
								return (-10);

						SignatureAlgId = 2;
						correctAlg = true;
					}
				}


				// Third Check sha384WithRSAEncryption
				if (OID.Length==sha384WithRSAEncryption.Length && !correctAlg)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != sha384WithRSAEncryption[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						if (ParamsLength==2)
							if (m_ObjRawData[ParamsOffSet]!= 0x05 && m_ObjRawData[ParamsOffSet+1]!=0x00)
								return (-10);

						SignatureAlgId = 3;
						correctAlg = true;
					}
				}


				// Fourth Check sha512WithRSAEncryption
				if (OID.Length==sha512WithRSAEncryption.Length && !correctAlg)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != sha512WithRSAEncryption[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						if (ParamsLength==2)
							if (m_ObjRawData[ParamsOffSet]!= 0x05 && m_ObjRawData[ParamsOffSet+1]!=0x00)
								return (-10);

						SignatureAlgId = 4;
						correctAlg = true;
					}
				}

				// Fifth Check sha224WithRSAEncryption
				if (OID.Length==sha224WithRSAEncryption.Length && !correctAlg)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != sha224WithRSAEncryption[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						if (ParamsLength==2)
							if (m_ObjRawData[ParamsOffSet]!= 0x05 && m_ObjRawData[ParamsOffSet+1]!=0x00)
								return (-10);

						// SHA-224 gets id 5, for which verifySign has no hash name, so such a
						// certificate parses but verifySign returns false.
						SignatureAlgId = 5;
						correctAlg = true;
					}
				}


				// Sixth Check rsassaPss, keeping its parameters
				if (OID.Length==rsassaPss.Length && !correctAlg)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != rsassaPss[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						// Unlike the other branches, rsassaPss has no NULL check and copies all
						// ParamsLength bytes; a ParamsLength of 0 gives an empty array.
						SignatureAlgIdentifierParams = new byte[ParamsLength];

						for (int i=0; i<ParamsLength; i++)
							SignatureAlgIdentifierParams[i] = m_ObjRawData[ParamsOffSet+i];

						SignatureAlgId = 6;
						correctAlg = true;
					}
				}


				// Seventh Check sha1WithDSA_Signature
				if (OID.Length==sha1WithDSA_Signature.Length && !correctAlg)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != sha1WithDSA_Signature[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						if (ParamsLength==2)
							if (m_ObjRawData[ParamsOffSet]!= 0x05 && m_ObjRawData[ParamsOffSet+1]!=0x00)
								return (-10);

						// Ids 6, 7 and 8 parse successfully, but verifySign returns false for each
						// of them.
						SignatureAlgId = 7;
						correctAlg = true;
					}
				}

				// Eighth Check ECDSA
				if (OID.Length==ECDSA.Length && !correctAlg)
				{
					ok = true;

					for (j=0; j<OID.Length; j++)
						if(OID[j] != ECDSA[j])
						{
							ok=false;
							break;
						}

					if (ok)
					{
						if (ParamsLength==2)
							if (m_ObjRawData[ParamsOffSet]!= 0x05 && m_ObjRawData[ParamsOffSet+1]!=0x00)
								return (-10);

						SignatureAlgId = 8;
						correctAlg = true;
					}
				}


				//////////////////////////////////
				// If the algorithm is not correct, 
				// return an error
				if (!correctAlg)
					return (-3);



				//////////////////////////////////////
				// Get the Certificate signature
				if (m_ObjRawData[OffSet2]!=0x03)
					return (-3);

				// Length (SHORT FORM)
				arrayLength = 0;
				// The signature element's length includes its header, so BitStringObject can
				// re-read the tag. With neither long form arrayLength stays 0; the empty copy
				// makes parseObj fail, and the result is -4.
				if (m_ObjRawData[OffSet2+1] < 0x80) 
					arrayLength = m_ObjRawData[OffSet2+1] + 2;

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet2+1] == 0x81) 
						arrayLength = m_ObjRawData[OffSet2+2] + 3;

					if (m_ObjRawData[OffSet2+1] == 0x82) 
						arrayLength = 256*m_ObjRawData[OffSet2+2] + m_ObjRawData[OffSet2+3] + 4;
				}


				byte[] BitStringRawData = new Byte[arrayLength];

				for (int i=0; i<arrayLength; i++)
					BitStringRawData[i] = m_ObjRawData[OffSet2+i];
				

				BitStringObject BSObject = new BitStringObject(BitStringRawData);
				// BitStringObject receives only the signature element, so its indices start at 0.
				Ret = BSObject.parseObj();

				if (Ret!=0)
					return (-4);


				// BitString starts with the unused-bits byte,
				// which is skipped when it is 00
				if (BSObject.BitString[0] !=0x00)
				{
					// A nonzero first byte is kept as part of the value, so m_SignatureValue then
					// has the same length as the BitString.
					m_SignatureValue = new byte[BSObject.BitString.Length];

					for (int i=0; i<m_SignatureValue.Length; i++)
						m_SignatureValue[i] = BSObject.BitString[i];
				}


				else
				{
					// Example: 03 82 01 01 00 followed by 256 bytes yields a 257-byte BitString
					// and a 256-byte m_SignatureValue.
					m_SignatureValue = new byte[BSObject.BitString.Length-1];

					for (int i=0; i<m_SignatureValue.Length; i++)
						m_SignatureValue[i] = BSObject.BitString[i+1];
				}

			}

			catch
			{
				// Any read past the end of the certificate, for example from a length larger than
				// the data, ends here as -6. Fields set before the failure keep their values.
				return (-6);
			}

			return (0);
		}	

		
		///////////////////////////////////////////////////////////////////////////////
		// Returns the header size of the element at OffSet, and its content length
		private static int headerLength(byte[] Data, int OffSet, out int Length)
		{
			// Length (SHORT FORM)
			if (Data[OffSet+1] < 0x80)
			{
				// Example: for 30 82 01 22 the method returns 4 and sets Length to 290; callers
				// add both values to step over a whole element.
				Length = Data[OffSet+1];
				return (2);
			}

			// Length (LONG FORM)
			if (Data[OffSet+1] == 0x81)
			{
				Length = Data[OffSet+2];
				return (3);
			}

			if (Data[OffSet+1] == 0x82)
			{
				Length = 256*Data[OffSet+2]+Data[OffSet+3];
				return (4);
			}

			// Length forms longer than two bytes throw; parseSubjectPublicKey's catch absorbs the
			// exception.
			throw new FormatException();
		}


		///////////////////////////////////////////////////////////////////////////////
		// Reads the subjectPublicKey BIT STRING that follows the AlgorithmIdentifier
		// inside SubjectPublicKeyInfo; a key that is not RSA leaves both null
		private void parseSubjectPublicKey()
		{
			int Length;

			// Any exception, including one from a null m_SubjectPublicKeyInfo, is swallowed, so
			// parseCertificate never learns that the key could not be read.
			try
			{
				// Step over the SubjectPublicKeyInfo header and the whole AlgorithmIdentifier
				int OffSet = headerLength(m_SubjectPublicKeyInfo, 0, out Length);
				// The first call's Length is discarded; only its header size is needed to reach
				// the AlgorithmIdentifier, whose header and content are both added so OffSet lands
				// on the subjectPublicKey BIT STRING. Tags are not checked here.
				OffSet += headerLength(m_SubjectPublicKeyInfo, OffSet, out Length) + Length;

				// Everything from that offset to the end of SubjectPublicKeyInfo goes to
				// BitStringObject, which reads only its own declared length.
				byte[] BitStringRawData = new Byte[m_SubjectPublicKeyInfo.Length-OffSet];
				Array.Copy(m_SubjectPublicKeyInfo, OffSet, BitStringRawData, 0, BitStringRawData.Length);

				BitStringObject BSObject = new BitStringObject(BitStringRawData);
				if (BSObject.parseObj()!=0)
					return;

				// Drop the unused-bits byte: the rest is the RSAPublicKey
				byte[] KeyRawData = new Byte[BSObject.BitString.Length-1];
				// The first byte is dropped whatever its value. An empty BitString makes the array
				// size -1, which throws, and the exception is swallowed.
				Array.Copy(BSObject.BitString, 1, KeyRawData, 0, KeyRawData.Length);

				// For an RSA key the remaining bytes are a SEQUENCE of modulus and exponent. Other
				// key data fails SubjectPublicKey.parseObj, and the method returns before
				// assigning either field.
				SubjectPublicKey KeyObject = new SubjectPublicKey(KeyRawData);
				if (KeyObject.parseObj()!=0)
					return;

				// Both fields are assigned only after SubjectPublicKey returns 0, so they are set
				// together or not at all.
				m_Modulus = KeyObject.Modulus;
				m_PubExp = KeyObject.PublicExponent;
			}

			catch
			{
			}
		}


		///////////////////////////////////////////////////////////////////////////////
		// Verify the ICAO certificate signature using the CA Certificate
		public bool verifySign(byte[] CAModulus, byte[] CAPuExp)
		{
			bool Ret;


			try
			{

				///////////////////////////////////////////////////////
				// Verify signature
				// using the CA Public Key
				RSACryptoServiceProvider Key = new RSACryptoServiceProvider();
				RSAParameters CryptoParams = new RSAParameters();
				CryptoParams.Modulus = CAModulus;
				CryptoParams.Exponent = CAPuExp;
				Key.ImportParameters(CryptoParams);
				

				///////////////////////////////////////////////////////
				// Verify the Signature with the hash of the
				// parsed signature algorithm
				string HashAlg;

				// Only ids 1 to 4 map to a hash name. Id 0 (not parsed), SHA-224, PSS, DSA and
				// ECDSA all return false without any signature check.
				switch (SignatureAlgId)
				{
					case 1:
						HashAlg = "SHA1";
						break;
					case 2:
						HashAlg = "SHA256";
						break;
					case 3:
						HashAlg = "SHA384";
						break;
					case 4:
						HashAlg = "SHA512";
						break;
					default:
						return (false);
				}

				// VerifyData hashes the whole TBSCertificate element with the chosen hash and
				// checks m_SignatureValue as a PKCS#1 v1.5 RSA signature under the imported key.
				Ret = Key.VerifyData(m_TBSCertificate, HashAlg, m_SignatureValue);
			}

			catch
			{
				// Exceptions from import or verification, including null key bytes, are reported
				// as false, the same as a signature that does not match.
				return (false);
			}
			
			return (Ret);
		}
	}


	///////////////////////////////////////////////////////////////////////////////////////
	// The class corresponds with the SubjectPublicKey element
	internal class SubjectPublicKey
	{
		/// <summary>
		/// Content bytes of the modulus INTEGER as encoded, so a leading 00 sign byte is kept when
		/// the encoding has one.
		/// </summary>
		private byte[] m_Modulus;
		private byte[] m_PubExponent;
		private byte[] m_ObjRawData;


		///////////////////////////////////////////////////////////////////////////////
		// Byte array from the original ICAO certificate
		public SubjectPublicKey (byte[] ObjectRawData)
		{
			// The input is copied, so the parse works on its own array.
			m_ObjRawData = new Byte[ObjectRawData.Length];
			ObjectRawData.CopyTo (m_ObjRawData,0);
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// This property returns the byte array of the Modulus element			
		public byte[] Modulus
		{
			get {return (m_Modulus);}
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// This property returns the byte array of the PublicExponent element			
		public byte[] PublicExponent
		{
			get {return (m_PubExponent);}
		}


		///////////////////////////////////////////////////////////////////////////////
		// Parses the SubjectPublicKey element 
		public int parseObj ()
		{
			// OffSet ends up as the size of the outer SEQUENCE header, which is also the index of
			// the modulus INTEGER.
			int OffSet = 1;
			int OffSet2=0;
			int arrayLength = 0;

			try
			{
				// The input must start with a SEQUENCE; key data in another form fails here with
				// -1.
				if (m_ObjRawData[0]!=0x30)
					return (-1); //could not parseCertificate. 1

				///////////////////////////////////////////////////////
				// Peal off the fisrt element
				// Length (SHORT FORM)
				if (m_ObjRawData[1] < 0x80) 
					OffSet = 2;

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[1] == 0x81) 
						OffSet = 3;

					else if (m_ObjRawData[1] == 0x82) 
						OffSet = 4;

					else 
						return (-2);
				}

			
				/////////////////////////////////////////////////////////////
				// Get the Modulus
				if (m_ObjRawData[OffSet]!=0x02)
					return (-3);

				// Length (SHORT FORM)
				arrayLength = 0;

				if (m_ObjRawData[OffSet+1] < 0x80) 
				{
					arrayLength = m_ObjRawData[OffSet+1];
					// OffSet2 steps over the tag, one length byte and the content: 02 40 at OffSet
					// 2 gives 64 modulus bytes and OffSet2 = 2+1+64+1 = 68.
					OffSet2 = OffSet+1+arrayLength+1;
					m_Modulus = new Byte[arrayLength];

					for (int i=0; i<arrayLength; i++)
						m_Modulus[i] = m_ObjRawData[OffSet+2+i];

				}

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet+1] == 0x81) 
					{
						arrayLength = m_ObjRawData[OffSet+2];
						// Example: 02 81 80 at OffSet 3 gives 128 modulus bytes and OffSet2 =
						// 3+2+128+1 = 134.
						OffSet2 = OffSet+2+arrayLength+1;
						m_Modulus = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							m_Modulus[i] = m_ObjRawData[OffSet+3+i];
					}

					// Lenght F 1 byte
					else if (m_ObjRawData[OffSet+1] == 0x82) 
					{
						arrayLength = 256*m_ObjRawData[OffSet+2]+m_ObjRawData[OffSet+3];
						// Example: 02 82 01 01 at OffSet 4 gives 257 modulus bytes and OffSet2 =
						// 4+3+257+1 = 265.
						OffSet2 = OffSet+3+arrayLength+1;
						m_Modulus = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							m_Modulus[i] = m_ObjRawData[OffSet+4+i];

					}
					else 
						return (-4);

				}


				/////////////////////////////////////////////////////////////
				// Get the Public Exponent
				arrayLength = 0;

				// The exponent must also be an INTEGER. The modulus is already stored even when
				// this returns -5.
				if (m_ObjRawData[OffSet2]!=0x02)
					return (-5);

				if (m_ObjRawData[OffSet2+1] < 0x80) 
				{
					// Example: 02 03 01 00 01 gives the three-byte exponent 01 00 01.
					arrayLength = m_ObjRawData[OffSet2+1];
					m_PubExponent = new Byte[arrayLength];

					for (int i=0; i<arrayLength; i++)
						m_PubExponent[i] = m_ObjRawData[OffSet2+2+i];

				}

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet2+1] == 0x81) 
					{
						arrayLength = m_ObjRawData[OffSet2+2];
						m_PubExponent = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							m_PubExponent[i] = m_ObjRawData[OffSet2+3+i];
					}

					else if (m_ObjRawData[OffSet2+1] == 0x82) 
					{
						arrayLength = 256*m_ObjRawData[OffSet2+2]+m_ObjRawData[OffSet2+3];
						m_PubExponent = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							m_PubExponent[i] = m_ObjRawData[OffSet2+4+i];

					}
					else
						return (-6);

				}
			}

			catch
			{
				// Data that runs out before a declared length is complete ends here as -7.
				return (-7);
			}

			return (0);
		}

	}

	
	///////////////////////////////////////////////////////////////////////////////////////
	// The class corresponds with the TBS element
	internal class TBSCertificate
	{
		private byte[] m_ObjRawData;
		/// <summary>
		/// The issuer Name element with its tag and length.
		/// </summary>
		private byte[] m_issuerObjRawData;
		/// <summary>
		/// The issuer element directly followed by the whole serial INTEGER element, with no outer
		/// header added.
		/// </summary>
		private byte[] m_IssuerAndSerialNumber = null;
		private byte[] m_SubjectPublicKeyInfo = null;
		/// <summary>
		/// The serial number's content bytes as upper-case hex, or null when the INTEGER is empty.
		/// </summary>
		private string m_SerNumber = null;


		///////////////////////////////////////////////////////////////////////////////
		// Byte array from the original ICAO certificate
		public TBSCertificate (byte[] TBSObjectRawData)
		{
			m_ObjRawData = new Byte[TBSObjectRawData.Length];
			TBSObjectRawData.CopyTo (m_ObjRawData,0);
		}


		///////////////////////////////////////////////////////////////////////////////
		// The IssuerAndSerialNumber property
		public byte[] IssuerAndSerialNumber
		{
			get {return (m_IssuerAndSerialNumber);}
		}
		
		
		///////////////////////////////////////////////////////////////////////////////
		// This property returns the byte array of the Issuer element			
		public byte[] IssuerObjRawData
		{
			get {return (m_issuerObjRawData);}
		}
		
		
		///////////////////////////////////////////////////////////////////////////////
		// This property returns the byte array of the SubjectPublicKeyInfo element			
		public byte[] SubjectPublicKeyInfo
		{
			get {return (m_SubjectPublicKeyInfo);}
		}
		
		
		///////////////////////////////////////////////////////////////////////////////
		// This property returns the byte array of the Serial Number element			
		public string SerialNumber
		{
			get {return (m_SerNumber);}
		}
		
		
		///////////////////////////////////////////////////////////////////////////////
		// Pearling off the main data from the ICAO certificate for
		// building the corresponding class
		public int parseObj ()
		{
			// OffSet ends up as the size of the outer TBS header, which is the index of the first
			// TBS field.
			int OffSet = 1;
			int OffSet2 = 0, OffSet3 =0;
			int arrayLength = 0;

			try
			{
				if (m_ObjRawData[0]!=0x30)
					return (-1); //could not parseCertificate. 1

				///////////////////////////////////////////////////////
				// Peal off the fisrt element
				// Length (SHORT FORM)
				if (m_ObjRawData[1] < 0x80) 
					OffSet = 2;

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[1] == 0x81) 
						OffSet = 3;

					else if (m_ObjRawData[1] == 0x82) 
						OffSet = 4;
					else
						return (-2);
				}

			
				///////////////////////////////////////////////////////
				// Peal off the second element
				if (m_ObjRawData[OffSet] != 0xA0)
					return (-3);

				// Length (SHORT FORM)
				arrayLength = 0;

				// Only an explicit version field (tag A0) is accepted here; without it the method
				// returns -3. The whole element is skipped and the version value is not read.
				if (m_ObjRawData[OffSet+1] < 0x80) 
				{
					arrayLength = m_ObjRawData[OffSet+1]+ 2;
					// OffSet2 now points at the serial number INTEGER.
					OffSet2 = OffSet+arrayLength;
				}

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet+1] == 0x81) 
					{
						arrayLength = m_ObjRawData[OffSet+2]+3;
						OffSet2 = OffSet+arrayLength;
					}
						

					else if (m_ObjRawData[OffSet+1] == 0x82) 
					{
						arrayLength = 256*m_ObjRawData[OffSet+2]+m_ObjRawData[OffSet+3]+4;
						OffSet2 = OffSet+arrayLength;
					}
						
					else 
						return (-4);
				}


				//////////////////////////////////////////////////
				// Pealing off the third element
				if (m_ObjRawData[OffSet2] != 0x02)
					return (-5);


				// Cleared first, so a failed parse leaves no serial from an earlier call.
				m_SerNumber = null;
				byte[] Serial = null;
				byte[] RawSerial = null;

				// Length (SHORT FORM)
				arrayLength = 0;

				if (m_ObjRawData[OffSet2+1] < 0x80) 
				{
					// Serial keeps the whole INTEGER element for IssuerAndSerialNumber, while
					// RawSerial keeps only the content for the text form. Example: 02 03 01 E2 40
					// gives a 5-byte Serial, RawSerial 01 E2 40 and m_SerNumber "01E240".
					arrayLength = m_ObjRawData[OffSet2+1]+ 2;
					Serial = new Byte[arrayLength];

					for (int i=0; i<arrayLength; i++)
						Serial[i] = m_ObjRawData[OffSet2+i];

					RawSerial = new Byte[arrayLength-2];

					for (int i=0; i<RawSerial.Length;i++)
						RawSerial[i] = m_ObjRawData[OffSet2+2+i];

					OffSet3=OffSet2+arrayLength;
				}

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet2+1] == 0x81) 
					{
						arrayLength = m_ObjRawData[OffSet2+2]+ 3;
						Serial = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							Serial[i] = m_ObjRawData[OffSet2+i];

						RawSerial = new Byte[arrayLength-3];
						for (int i=0; i<RawSerial.Length;i++)
							RawSerial[i] = m_ObjRawData[OffSet2+3+i];

						OffSet3=OffSet2+arrayLength;

					}
						

					else if (m_ObjRawData[OffSet2+1] == 0x82) 
					{
						arrayLength = 256*m_ObjRawData[OffSet2+2]+m_ObjRawData[OffSet2+3]+4;
						Serial = new Byte[arrayLength];

						for (int i=0; i<arrayLength; i++)
							Serial[i] = m_ObjRawData[OffSet2+i];

						RawSerial = new Byte[arrayLength-4];
						for (int i=0; i<RawSerial.Length;i++)
							RawSerial[i] = m_ObjRawData[OffSet2+4+i];

						OffSet3=OffSet2+arrayLength;
					}
						
					else 
						return (-6);
				}

				// A zero-length INTEGER leaves m_SerNumber null.
				if (RawSerial.Length > 0)
					m_SerNumber = DataCoverter.byte2String(RawSerial, RawSerial.Length);


				////////////////////////////////////////////////
				// Pealing off the fourth element
				if (m_ObjRawData[OffSet3] != 0x30)
					return (-7);

				// Length (SHORT FORM)
				arrayLength = 0;
				// The fourth element, the inner signature AlgorithmIdentifier, must be a SEQUENCE
				// and is skipped whole; OffSet4 then marks the issuer.
				int OffSet4=0;

				if (m_ObjRawData[OffSet3+1] < 0x80) 
				{
					arrayLength = m_ObjRawData[OffSet3+1]+ 2;
					OffSet4 = OffSet3+arrayLength;
				}

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet3+1] == 0x81) 
					{
						arrayLength = m_ObjRawData[OffSet3+2]+3;
						OffSet4 = OffSet3+arrayLength;
					}
						
					else if (m_ObjRawData[OffSet3+1] == 0x82) 
					{
						arrayLength = 256*m_ObjRawData[OffSet3+2]+m_ObjRawData[OffSet3+3]+4;
						OffSet4 = OffSet3+arrayLength;
					}
						
					else 
						return (-8);
				}


				////////////////////////////////////////////////
				// Pealing off the Issuer element
				if (m_ObjRawData[OffSet4] != 0x30)
					return (-9);

				// Length (SHORT FORM)
				arrayLength = 0;
				// OffSet5 points just past the issuer Name.
				int OffSet5=0;

				if (m_ObjRawData[OffSet4+1] < 0x80) 
				{
					arrayLength = m_ObjRawData[OffSet4+1]+ 2;
					OffSet5 = OffSet4+arrayLength;
				}

				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet4+1] == 0x81) 
					{
						arrayLength = m_ObjRawData[OffSet4+2]+3;
						OffSet5 = OffSet4+arrayLength;
					}
						
					else if (m_ObjRawData[OffSet4+1] == 0x82) 
					{
						arrayLength = 256*m_ObjRawData[OffSet4+2]+m_ObjRawData[OffSet4+3]+4;
						OffSet5 = OffSet4+arrayLength;
					}
						
					else 
						return (-10);
				}


				/////////////////////////////////////////////////////
				// Buidling the Issuer field
				m_issuerObjRawData = new Byte[arrayLength];
						
				// arrayLength still holds the issuer's header plus content from the branch above,
				// so the whole Name element is copied.
				for (int i=0; i<m_issuerObjRawData.Length; i++)
					m_issuerObjRawData[i] = m_ObjRawData[OffSet4+i];

				// Copy the corresponding bytes in the right order	
				m_IssuerAndSerialNumber = new Byte[arrayLength+Serial.Length];
							
				for (int i=0; i<arrayLength; i++)
					m_IssuerAndSerialNumber[i] = m_ObjRawData[OffSet4+i];

				for (int i=0; i<Serial.Length; i++)
					m_IssuerAndSerialNumber[arrayLength+i] = Serial[i];



				//////////////////////////////////////////
				// Peal off the fifth element
				int NextOffSet=0;
				// The element after the issuer is skipped by its length alone; its tag is not
				// checked.
				int ArrayLen  =0;

				// Length (SHORT FORM)
				if (m_ObjRawData[OffSet5+1] < 0x80) 
				{
					ArrayLen  = m_ObjRawData[OffSet5+1];
					NextOffSet= OffSet5+2+ArrayLen;
				}
					
				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[OffSet5+1] == 0x81) 
					{
						ArrayLen  = m_ObjRawData[OffSet5+2];
						NextOffSet= OffSet5+3+ArrayLen;
					}
						

					else if (m_ObjRawData[OffSet5+1] == 0x82) 
					{
						// This -10 is the same code the issuer's length check returns.
						ArrayLen  = 256*m_ObjRawData[OffSet5+2]+m_ObjRawData[OffSet5+3];
						NextOffSet= OffSet5+4+ArrayLen;
					}
						
					else 
						return (-10);
				}


				//////////////////////////////////////////
				// Peal off the sixtg element
				int NextOffSet2=0;
				// The next element is skipped the same way, tag unchecked, leaving NextOffSet2 on
				// SubjectPublicKeyInfo.
				int ArrayLen2  =0;

				// Length (SHORT FORM)
				if (m_ObjRawData[NextOffSet+1] < 0x80) 
				{
					ArrayLen2  = m_ObjRawData[NextOffSet+1];
					NextOffSet2= NextOffSet+2+ArrayLen2;
				}
					
				// Length (LONG FORM)
				else
				{
					// Lenght F 2 byte
					if (m_ObjRawData[NextOffSet+1] == 0x81) 
					{
						ArrayLen2  = m_ObjRawData[NextOffSet+2];
						NextOffSet2= NextOffSet+3+ArrayLen2;
					}
						

					else if (m_ObjRawData[NextOffSet+1] == 0x82) 
					{
						ArrayLen2  = 256*m_ObjRawData[NextOffSet+2]+m_ObjRawData[NextOffSet+3];
						NextOffSet2= NextOffSet+4+ArrayLen2;
					}
						
					else 
						return (-11);
				}


				//////////////////////////////////////////
				// Peal off the SubjectPublicKeyInfo element
				int PC = 0;

				if (m_ObjRawData[NextOffSet2]!=0x30)
					return (-12);

				if (m_ObjRawData[NextOffSet2+1] <=0x7F)
				{
					// The copy keeps header and content: 30 82 01 22 gives 4 + 290 = 294 bytes.
					// Nothing after this element is read.
					PC = m_ObjRawData[NextOffSet2+1];
					m_SubjectPublicKeyInfo = new byte[2+PC];

					for (int i=0; i<(2+PC); i++)
						m_SubjectPublicKeyInfo[i] = m_ObjRawData[NextOffSet2+i];
				}
					
				else
				{
					if (m_ObjRawData[NextOffSet2+1] == 0x81)
					{
						PC = m_ObjRawData[NextOffSet2+2];
						m_SubjectPublicKeyInfo = new byte[3+PC];

						for (int i=0; i<(3+PC); i++)
							m_SubjectPublicKeyInfo[i] = m_ObjRawData[NextOffSet2+i];
					}
						

					else
					{
						if (m_ObjRawData[NextOffSet2+1] == 0x82)
						{
							PC = 256*m_ObjRawData[NextOffSet2+2]+m_ObjRawData[NextOffSet2+3];
							m_SubjectPublicKeyInfo = new byte[4+PC];

							for (int i=0; i<(4+PC); i++)
								m_SubjectPublicKeyInfo[i] = m_ObjRawData[NextOffSet2+i];
						}
						
						else 
							return (-13);
					}
				}
			}

			catch
			{
				// Exceptions return -11, the same code as the failed length form before
				// SubjectPublicKeyInfo, so the two cases share one value.
				return (-11);
			}

			return (0);
		}

	}


	///////////////////////////////////////////////////////////////////////////////////////
	// Class for converting diff data types on the fly
	public class DataCoverter
	{
		/// <summary>
		/// All working members are static; an instance holds no state.
		/// </summary>
		public DataCoverter()
		{
		}


		///////////////////////////////////////////////////////////////////////////////
		// Convert a byte to a string with the hexadecimal rep. of the byte
		public static string byte2String(byte dataByte)
		{
			StringBuilder retValue = new StringBuilder(2);
			int i = 0; 
			int j = 0; 
			// The first pass shifts by 4 for the high nibble and the second uses the low nibble,
			// so every byte gives exactly two characters.
			for (i=0;i < 2; i++)
			{
				j = 0;
				if (i == 0) 
					j = 4;
				switch ((dataByte >> j) & 0x0f)
				{

					case 10:
						retValue.Append("A");
						break;
					case 11:
						retValue.Append("B");
						break;
					case 12:
						retValue.Append("C");
						break;
					case 13:
						retValue.Append("D");
						break;
					case 14:
						retValue.Append("E");
						break;
					case 15:
						retValue.Append("F");
						break;
					default:
						// Values 0 to 9 are appended as their decimal digit. Example: 0x3F gives
						// "3" then "F".
						retValue.Append((dataByte >> j) & 0x0f);
						break;
				}
			}

			return retValue.ToString();
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// Function that returns a string with the representation of 
		// the bytes of charArray in hexadecimal number
		public static string byte2String(byte[] charArray, long length)
		{
			int i = 0;
			StringBuilder retValue = new StringBuilder();
				
			// Reads the first length bytes. A length of 0 gives an empty string, and a length
			// larger than the array throws.
			for (i=0; i < length; i++)
				retValue.Append(byte2String(charArray[i]));

			return retValue.ToString();
		}
		

		///////////////////////////////////////////////////////////////////////////////
		// Converts a decimal value in to 
		// a character representation of its hexadecimal value
		public static string decToHex (int decData)
		{
			int hexData = 0;
			StringBuilder hex = new StringBuilder();
			// Because this is a do/while loop, an input of 0 still gives "0".
			do
			{
				// Digits come out least significant first and are inserted at the front. Example:
				// 300 gives C, then 2, then 1, so the result is "12C".
				hexData = decData % 16;
				if (hexData < 10)
					hex.Insert(0, hexData);
				else
				{
					switch (hexData)
					{
						case 10:
							hex.Insert (0, 'A');
							break;
						case 11:
							hex.Insert (0, 'B');
							break;
						case 12:
							hex.Insert (0, 'C');
							break;
						case 13:
							hex.Insert (0, 'D');
							break;
						case 14:
							hex.Insert (0, 'E');
							break;
						case 15:
							hex.Insert (0, 'F');
							break;
					}
				}
				decData = decData / 16;
			}
			while (decData != 0); 

			// Add padding "0" if it is necessary
			if (hex.Length==3)
				hex.Insert(0, '0');

			// Only a three-digit result is padded, so 300 returns "012C" while 10 returns "A" and
			// 255 returns "FF".
			return hex.ToString();
		}


		//////////////////////////////////////////////////////////////////////////////
		// This function transliterates a string to the ICAO charset
		public static string ICAO_Translit(string strToTranslit)
		{
			StringBuilder sb = new StringBuilder();
			int i;

			// Each character is handled on its own, so the output can be longer than the input. A
			// null input throws on Length.
			for (i = 0; i < strToTranslit.Length; ++i)
			{
				switch (strToTranslit[i])
				{
					case 'A':
					case 'a':
					case 'À':
					case 'Á':
					case 'Â':
					case 'Ã':
					case 'Ä':
					case 'à':
					case 'á':
					case 'â':
					case 'ã':
					case 'ä':
						// Plain and accented forms map to one capital letter, and lower-case ASCII
						// is upper-cased. Ä becomes A, while Ö and Ü become OE and UE: "Müller"
						// gives "MUELLER".
						sb.Append('A');
						break;
					case 'Å':
					case 'å':
						// Å expands to two letters, as do Æ, Ö, Ø, Ü, Þ and ß.
						sb.Append("AA");
						break;
					case 'Æ':
					case 'æ':
						sb.Append("AE");
						break;
					case 'B':
					case 'b':
						sb.Append('B');
						break;
					case 'C':
					case 'c':
					case 'Ç':
					case 'ç':
						sb.Append('C');
						break;
					case 'D':
					case 'd':
					case 'Ð':
						sb.Append('D');
						break;
					case 'E':
					case 'e':
					case 'È':
					case 'É':
					case 'Ê':
					case 'Ë':
					case 'è':
					case 'é':
					case 'ê':
					case 'ë':
						sb.Append('E');
						break;
					case 'F':
					case 'f':
						sb.Append('F');
						break;
					case 'G':
					case 'g':
						sb.Append('G');
						break;
					case 'H':
					case 'h':
						sb.Append('H');
						break;
					case 'I':
					case 'i':
					case 'Ì':
					case 'Í':
					case 'Î':
					case 'Ï':
					case 'ì':
					case 'í':
					case 'î':
					case 'ï':
						sb.Append('I');
						break;
					case 'J':
					case 'j':
						sb.Append('J');
						break;
					case 'K':
					case 'k':
						sb.Append('K');
						break;
					case 'L':
					case 'l':
						sb.Append('L');
						break;
					case 'M':
					case 'm':
						sb.Append('M');
						break;
					case 'N':
					case 'n':
					case 'Ñ':
					case 'ñ':
						sb.Append('N');
						break;
					case 'O':
					case 'o':
					case 'Ò':
					case 'Ó':
					case 'Ô':
					case 'Õ':
					case 'ò':
					case 'ó':
					case 'ô':
					case 'õ':
						sb.Append('O');
						break;
					case 'Ö':
					case 'Ø':
					case 'ö':
					case 'ø':
						sb.Append("OE");
						break;
					case 'P':
					case 'p':
						sb.Append('P');
						break;
					case 'Q':
					case 'q':
						sb.Append('Q');
						break;
					case 'R':
					case 'r':
						sb.Append('R');
						break;
					case 'S':
					case 's':
						sb.Append('S');
						break;
					case 'T':
					case 't':
						sb.Append('T');
						break;
					case 'U':
					case 'u':
					case 'Ù':
					case 'Ú':
					case 'Û':
					case 'ù':
					case 'ú':
					case 'û':
						sb.Append('U');
						break;
					case 'Ü':
					case 'ü':
						sb.Append("UE");
						break;
					case 'V':
					case 'v':
						sb.Append('V');
						break;
					case 'W':
					case 'w':
						sb.Append('W');
						break;
					case 'X':
					case 'x':
						sb.Append('X');
						break;
					case 'Y':
					case 'y':
					case 'Ý':
					case 'ý':
					case 'ÿ':
						sb.Append('Y');
						break;
					case 'Z':
					case 'z':
						sb.Append('Z');
						break;
					case 'Þ':
					case 'þ':
						sb.Append("TH");
						break;
					case 'ß':
						sb.Append("SS");
						break;
					default:
						// Characters not listed, such as digits, spaces, '<' and letters from
						// other scripts, are copied unchanged and keep their case.
						sb.Append(strToTranslit[i]);
						break;
				}
			}

			return sb.ToString();
		}
	}
}

/*
 * Holds an RSA modulus and its private and public exponents, all given as hexadecimal strings. It
 * raises hex-encoded messages to either exponent modulo N and returns hex results padded to the
 * width of N.
 */
using System;
namespace RSA
{
    public class RsaKey {
        //Private variables storing the modulus, the private exponent, and the public exponent for this class of keys.
        private BigInteger N;
        private BigInteger d;
        private BigInteger e;

        //Constructor takes in the string conversions of our three numbers.
        public RsaKey(String PrExp, String PubExp, String mod) {
	        // Each argument is parsed in base 16. The argument order is private exponent, public
	        // exponent, then modulus.
	        N = new BigInteger(mod, 16);
            d = new BigInteger(PrExp, 16);
            e = new BigInteger(PubExp, 16);
        }

        //Returns the message to the power of the private exponent.
        public String Priv_Mod_Exp(String msg) {
	        BigInteger m1 = new BigInteger(msg, 16);
            BigInteger result = m1.modPow(d, N);
            String resultStr = result.ToHexString();
            // Adds leading zeros so every result has as many hex digits as N. For example, a
            // 4-digit N and result ff give 00ff.
            if (resultStr.Length < N.ToHexString().Length)
            {
                resultStr = resultStr.PadLeft(N.ToHexString().Length, '0');
            }
            return resultStr;
	    }

	    //Returns the message to the power of the public exponent.
	    public String Pub_Mod_Exp(String msg) {
	        BigInteger m1 = new BigInteger(msg, 16);
            BigInteger result = m1.modPow(e, N);
            String resultStr = result.ToHexString();
            // Uses the same fixed-width padding as Priv_Mod_Exp.
            if (resultStr.Length < N.ToHexString().Length)
            {
                resultStr = resultStr.PadLeft(N.ToHexString().Length, '0');
            }
            return resultStr;
	    }
    }
}

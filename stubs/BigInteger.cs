// Stand-in for the BigInteger class that 001_RSA's RsaKey was written against and
// that no package serves: only the members RsaKey calls, in the global namespace,
// handing the arithmetic on to System.Numerics.BigInteger.
using System;
using System.Globalization;

public class BigInteger {
    private System.Numerics.BigInteger value;

    private BigInteger(System.Numerics.BigInteger value) {
        this.value = value;
    }

    //Reads hex text (radix 16), always as a nonnegative number.
    public BigInteger(String value, int radix) {
        if (radix != 16)
        {
            throw new ArgumentOutOfRangeException("radix");
        }
        this.value = System.Numerics.BigInteger.Parse("0" + value, NumberStyles.AllowHexSpecifier);
    }

    //Returns this number to the power of exponent, mod modulus.
    public BigInteger modPow(BigInteger exponent, BigInteger modulus) {
        return new BigInteger(System.Numerics.BigInteger.ModPow(value, exponent.value, modulus.value));
    }

    //Uppercase hex without leading zeros, "0" for zero.
    public String ToHexString() {
        String hex = value.ToString("X").TrimStart('0');
        return hex.Length == 0 ? "0" : hex;
    }
}

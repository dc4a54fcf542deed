using System;
namespace RSA.Example
{
    class Program {
        //Takes d, e, n and a message, all hex, and prints the private-key operation
        //on the message, then the public-key operation on that result.
        static int Main(String[] args) {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: RSA.Example D E N MESSAGE");
                return 2;
            }
            RsaKey key = new RsaKey(args[0], args[1], args[2]);
            String signed = key.Priv_Mod_Exp(args[3]);
            Console.WriteLine(signed);
            Console.WriteLine(key.Pub_Mod_Exp(signed));
            return 0;
        }
    }
}

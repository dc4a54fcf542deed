using RSA;
using Xunit;

namespace Security.Tests
{
    public class RsaKeyTests {
        //The textbook key: p = 61, q = 53, n = 3233, e = 17, d = 2753.
        private readonly RsaKey key = new RsaKey("AC1", "11", "CA1");

        [Fact]
        public void PrivModExpPadsToTheModulusLength() {
            Assert.Equal("24C", key.Priv_Mod_Exp("41"));
            Assert.Equal("001", key.Priv_Mod_Exp("1"));
            //A leading digit of 8 or more is still a positive number.
            Assert.Equal("22C", key.Priv_Mod_Exp("C5A"));
        }

        [Fact]
        public void PubModExpUndoesPrivModExp() {
            Assert.Equal("041", key.Pub_Mod_Exp(key.Priv_Mod_Exp("41")));
        }
    }
}

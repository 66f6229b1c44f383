using System;
using System.IO;
using System.Text;
using LorsaRix.Licensing;
using Xunit;

namespace NsfToPstConvertor.Tests
{
    public class EncryptionTests
    {
        private const string Text = "Licence 4711 for a registered user";

        [Fact]
        public void TextAndMemoryStreamsRoundTripThroughEveryProviderOnOneInstance()
        {
            Encryption encryption = new Encryption("secret", "pepper");
            foreach (EncryptionProvider provider in Enum.GetValues(typeof(EncryptionProvider)))
            {
                string encrypted = encryption.Encrypt(provider, Text);
                Assert.NotEqual(Text, encrypted);
                Assert.Equal(Text, encryption.Decrypt(provider, encrypted));

                MemoryStream stream = encryption.Encrypt(provider, new MemoryStream(Encoding.UTF8.GetBytes(Text)));
                Assert.Equal(Text, Encoding.UTF8.GetString(encryption.Decrypt(provider, stream).ToArray()));
            }
        }

        [Fact]
        public void FileIsWholeAsSoonAsDecryptReturns()
        {
            string folder = TestDatabase.NewFolder();
            byte[] original = new byte[5003];
            new Random(7).NextBytes(original);
            File.WriteAllBytes(Path.Combine(folder, "plain.bin"), original);
            Encryption encryption = new Encryption("secret", "pepper");

            Assert.True(encryption.Encrypt(EncryptionProvider.Rijndael, Path.Combine(folder, "plain.bin"), Path.Combine(folder, "sealed.txt")));
            Assert.True(encryption.Decrypt(EncryptionProvider.Rijndael, Path.Combine(folder, "sealed.txt"), Path.Combine(folder, "open.bin")));
            Assert.Equal(original, File.ReadAllBytes(Path.Combine(folder, "open.bin")));
        }

        [Fact]
        public void EmptyInputGivesEmptyText()
        {
            Encryption encryption = new Encryption("secret", "pepper");
            Assert.Equal("", encryption.Encrypt(EncryptionProvider.DES, ""));
            Assert.Equal("", encryption.Decrypt(EncryptionProvider.RC4, (string)null));
        }
    }

    public class FraudLogicTests
    {
        [Theory]
        [InlineData("Sample User A", "FTP", "TP")]
        [InlineData("Sample User C of Testville", "KEY-1", "NUNIT")]
        [InlineData("Sample User K", "ANY", "TP")]
        public void ListedNamesAreRefusedWithTheMessage(string userName, string license, string productCode)
        {
            FraudLogic logic = new FraudLogic(productCode, "Test Product", "https://www.example.com", userName, license);

            Assert.False(logic.ValidLicense);
            Assert.Equal("Software piracy is a crime. You are running a cracked version of Test Product. Please purchase a full version at https://www.example.com", logic.AdditionalInfo);
        }

        [Theory]
        [InlineData("", "")]
        [InlineData("Sample User B", "FTP")]
        [InlineData("Unlisted User", "CRYPT")]
        public void BlankOrUnlistedEntriesAreValid(string userName, string license)
        {
            FraudLogic logic = new FraudLogic("TP", "Test Product", "https://www.example.com", userName, license);

            Assert.True(logic.ValidLicense);
            Assert.Equal("", logic.AdditionalInfo);
        }
    }
}

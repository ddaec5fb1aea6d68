/*
 * Checks that CreateRandomPassword returns exactly the length asked for, 200 or 0, using only
 * digits and ASCII letters other than capital I.
 */
using RalneVik.Library.ValvaVio_BO;
using Xunit;

namespace RalneVik.Library.Tests
{
    public class CreateRandomPasswordTests
    {
        [Fact]
        public void GivesTheLengthAskedForFromItsAlphabet()
        {
            string password = cls_marketplace.CreateRandomPassword(200);
            Assert.Equal(200, password.Length);
            Assert.Matches("^[0-9A-HJ-Za-z]+$", password);
            Assert.Equal("", cls_marketplace.CreateRandomPassword(0));
        }
    }
}

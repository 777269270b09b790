/*
 * Checks that profile data written by one wizard is read back by a second wizard on the same host.
 * It also checks that the password encoding and the Base64 object conversion both give back what
 * went in.
 */
using System;
using Xunit;

namespace elnono.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void ProfileDataComesBackFromANewWizardOnTheSameHostData()
        {
            var host = Wizards.NewHost();
            using (var wizard = Wizards.Create(host))
                wizard.SetProfileData("rate", 1500);
            using (var wizard = Wizards.Create(host))
            {
                Assert.Equal(1500, wizard.GetProfileData<int>("rate"));
                // A value stored as an int and read back as a different type yields that type's
                // default rather than throwing.
                Assert.Equal(default(DateTime), wizard.GetProfileData<DateTime>("rate"));
                Assert.Null(wizard.GetProfileData<string>("unknown"));
            }
            Assert.Equal("1500k", AutoSetup.Base64StringToObject(AutoSetup.ObjectToBase64String("1500k")));
        }

        [Fact]
        public void PasswordTextGoesThereAndBack()
        {
            using (var wizard = Wizards.Create(Wizards.NewHost()))
            {
                var auth = (AuthElnono)wizard._oAuth;
                // A fixed input gives a fixed encoded string, so the encoding has no random part.
                Assert.Equal("73336372657421", auth.PasswordEncription("s3cret!"));
                Assert.Equal("s3cret!", auth.PasswordDecription(auth.PasswordEncription("s3cret!")));
            }
        }
    }
}

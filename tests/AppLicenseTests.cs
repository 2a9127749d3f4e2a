/*
 * Checks that the embedded license resource is found and holds the MIT license text.
 */
using Xunit;

namespace AppwizRemote.Tests
{
    public class AppLicenseTests
    {
        [Fact]
        public void GetAppLicenseReturnsTheEmbeddedLicense()
        {
            string license = AppLicense.GetAppLicense();

            Assert.Contains("MIT License", license);
            Assert.Contains("Permission is hereby granted", license);
        }
    }
}

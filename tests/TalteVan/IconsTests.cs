/*
 * Checks that HMIcons.GetImage returns an image in both sizes for each DeviceType value, so an
 * enum value added without an image fails here.
 */
using System;
using BriviNor;
using TalteVan.Icons;
using Xunit;

namespace Tests.TalteVan
{
    public class IconsTests
    {
        [Fact]
        public void GivesAnImageForEveryDeviceTypeInBothSizes()
        {
            foreach (DeviceType t in Enum.GetValues(typeof(DeviceType)))
            {
                Assert.NotNull(HMIcons.GetImage(t, true));
                Assert.NotNull(HMIcons.GetImage(t, false));
            }
        }
    }
}

/*
 * Checks that reading VRDevice.isPresent and VRSettings.enabled throws an Exception whose message
 * contains that getter's full signature.
 */
using System;
using UnityEngine.VR;
using Xunit;

public class VrTests
{
    [Fact]
    public void EachGetterThrowsNamingItsCompiledGetter()
    {
        var device = Assert.Throws<Exception>(() => VRDevice.isPresent);
        Assert.Contains("System.Boolean UnityEngine.VR.VRDevice::get_isPresent()", device.Message);
        var settings = Assert.Throws<Exception>(() => VRSettings.enabled);
        Assert.Contains("System.Boolean UnityEngine.VR.VRSettings::get_enabled()", settings.Message);
    }
}

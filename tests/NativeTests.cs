/*
 * Checks that a capture-capabilities response made through the native VideoManager call reports
 * its status, success flag and data handle, survives a second Dispose, and is forgotten by the
 * native side once released.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using Xunit;

public class NativeTests
{
    [Theory]
    [InlineData(1, true)]
    [InlineData(-2, false)]
    public void CaptureCapabilitiesResponseGivesStatusDataAndIsReleased(int code, bool succeeded)
    {
        // Code 1 is expected to count as success and -2 as failure.
        CommonErrorStatus.ResponseStatus status = (CommonErrorStatus.ResponseStatus)code;
        IntPtr pointer = VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Create(status, new IntPtr(42));
        GetCaptureCapabilitiesResponse response = GetCaptureCapabilitiesResponse.FromPointer(pointer);
        Assert.Equal((status, succeeded), (response.GetStatus(), response.RequestSucceeded()));
        Assert.Equal(new IntPtr(42), response.GetData().SelfPtr().Handle);
        response.Dispose();
        response.Dispose();
        // Once released the pointer is unknown, so rewrapping it and reading the status throws
        // KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => GetCaptureCapabilitiesResponse.FromPointer(pointer).GetStatus());
        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));
    }
}

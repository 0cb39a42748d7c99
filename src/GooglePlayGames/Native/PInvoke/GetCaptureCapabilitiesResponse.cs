/*
 * Wraps a native handle for a capture-capabilities response. FromPointer returns null for a zero
 * pointer and otherwise builds the wrapper. The status and video data are read through
 * VideoManager calls on the held pointer, and CallDispose frees it natively.
 */
using System;
using GooglePlayGames.Native.Cwrapper;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.PInvoke {

    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder {

        internal GetCaptureCapabilitiesResponse(IntPtr selfPointer)
            : base(selfPointer) {
        }

        protected override void CallDispose(HandleRef selfPointer) {
            VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
        }

        internal CommonErrorStatus.ResponseStatus GetStatus() {
            return VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
        }


        /// <summary>
        /// Any status value above zero counts as success.
        /// </summary>
        internal bool RequestSucceeded() {
            return GetStatus() > 0;
        }

        /// <summary>
        /// This wraps the native capabilities pointer the response returns.
        /// </summary>
        internal NativeVideoCapabilities GetData() {
            return NativeVideoCapabilities.FromPointer(
                VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(SelfPtr()));
        }

        internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer) {
            if (pointer.Equals(IntPtr.Zero)) {
                return null;
            }

            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}

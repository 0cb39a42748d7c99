// Stand-in for the Play Games native library's video calls (GooglePlayGames.Native.Cwrapper) and
// the managed holders of its objects (GooglePlayGames.Native.PInvoke). The native library is not
// here: its capture-capabilities responses live in a managed table, keyed by made-up pointers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class CommonErrorStatus
    {
        /// <summary>Success values are above zero, errors below.</summary>
        internal enum ResponseStatus
        {
            Valid = 1,
            ValidButStale = 2,
            ErrorInternal = -1,
            ErrorTimeout = -2
        }
    }

    internal static class VideoManager
    {
        private class Response
        {
            public CommonErrorStatus.ResponseStatus status;
            public IntPtr capabilities;
        }

        private static readonly Dictionary<IntPtr, Response> responses = new Dictionary<IntPtr, Response>();
        private static long lastPointer;

        /// <summary>Creates a response as the native side does when a request ends.</summary>
        internal static IntPtr VideoManager_GetCaptureCapabilitiesResponse_Create(CommonErrorStatus.ResponseStatus status, IntPtr capabilities)
        {
            IntPtr pointer = new IntPtr(++lastPointer);
            responses[pointer] = new Response { status = status, capabilities = capabilities };
            return pointer;
        }

        internal static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
            responses.Remove(self.Handle);
        }

        internal static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
        {
            return responses[self.Handle].status;
        }

        internal static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            return responses[self.Handle].capabilities;
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>Holds a native object's pointer; Dispose frees the object once.</summary>
    internal abstract class BaseReferenceHolder : IDisposable
    {
        private readonly HandleRef selfPointer;
        private bool disposed;

        protected BaseReferenceHolder(IntPtr pointer)
        {
            selfPointer = new HandleRef(this, pointer);
        }

        protected abstract void CallDispose(HandleRef selfPointer);

        internal HandleRef SelfPtr()
        {
            if (disposed)
            {
                throw new InvalidOperationException("The native object was already released");
            }
            return selfPointer;
        }

        public void Dispose()
        {
            if (!disposed)
            {
                CallDispose(selfPointer);
                disposed = true;
            }
        }
    }

    internal class NativeVideoCapabilities : BaseReferenceHolder
    {
        private NativeVideoCapabilities(IntPtr pointer) : base(pointer)
        {
        }

        /// <summary>Null for a zero pointer.</summary>
        internal static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            return pointer == IntPtr.Zero ? null : new NativeVideoCapabilities(pointer);
        }

        protected override void CallDispose(HandleRef selfPointer)
        {
            // The capabilities belong to their response, which frees them.
        }
    }
}

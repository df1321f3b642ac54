// Stand-in for DShowNET, the .NET declarations of DirectShow's COM interfaces. DirectShow is
// Windows' camera subsystem and no registry serves DShowNET, so this holds only what
// SolriTor.Camera.CaptureDevice uses, with DirectShow's GUIDs and its VIDEOINFOHEADER layout. The
// interfaces carry no COM import: on Windows the real DShowNET takes this file's place.
namespace DShowNET
{
    using System;
    using System.Runtime.InteropServices;

    public interface IBaseFilter
    {
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter filter, string name);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder graphBuilder);

        int RenderStream(ref Guid category, ref Guid type, IBaseFilter source, IBaseFilter compressor, IBaseFilter renderer);
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr owner);

        int put_WindowStyle(int windowStyle);

        int put_Visible(int visible);

        int SetWindowPosition(int left, int top, int width, int height);
    }

    public interface IMediaControl
    {
        int Run();

        int StopWhenReady();

        int Stop();
    }

    public interface IMediaEventEx
    {
    }

    public interface ISampleGrabber
    {
        int SetMediaType(AMMediaType mediaType);

        int GetConnectedMediaType(AMMediaType mediaType);

        int SetBufferSamples(bool bufferThem);

        int SetOneShot(bool oneShot);

        int SetCallback(object callback, int whichMethodToCallback);

        /// <summary>
        /// With a null buffer, only reports in bufferSize the bytes that the latest sample needs.
        /// </summary>
        int GetCurrentBuffer(ref int bufferSize, IntPtr buffer);
    }

    /// <summary>
    /// A media type. formatPtr points at a format block, a VideoInfoHeader for FormatType.VideoInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class AMMediaType
    {
        public Guid majorType;

        public Guid subType;

        public Guid formatType;

        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DsRect
    {
        public int Left;

        public int Top;

        public int Right;

        public int Bottom;
    }

    /// <summary>
    /// Laid out like DirectShow's VIDEOINFOHEADER, so that Marshal.PtrToStructure reads it from a
    /// format block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public DsRect SrcRect;

        public DsRect TargetRect;

        public int BitRate;

        public int BitErrorRate;

        public long AvgTimePerFrame;

        public BitmapInfoHeader BmiHeader;
    }

    /// <summary>
    /// Laid out like BITMAPINFOHEADER; a positive Height means a bottom-up image.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Size;

        public int Width;

        public int Height;

        public short Planes;

        public short BitCount;

        public int Compression;

        public int ImageSize;

        public int XPelsPerMeter;

        public int YPelsPerMeter;

        public int ClrUsed;

        public int ClrImportant;
    }

    public static class Clsid
    {
        public static readonly Guid FilterGraph = new Guid("e436ebb3-524f-11ce-9f53-0020af0ba770");

        public static readonly Guid CaptureGraphBuilder2 = new Guid("bf87b6e1-8c27-11d0-b3f0-00aa003761c5");

        public static readonly Guid SampleGrabber = new Guid("c1f400a0-3f08-11d3-9f0b-006008039e37");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00aa00389b71");
    }

    public static class MediaSubType
    {
        public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba");

        public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
    }
}

namespace DShowNET.Device
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A video input device: its friendly name and the moniker that binds to its capture filter.
    /// </summary>
    public class DsDevice : IDisposable
    {
        public DsDevice(string name, UCOMIMoniker mon)
        {
            Name = name;
            Mon = mon;
        }

        public string Name { get; private set; }

        public UCOMIMoniker Mon { get; private set; }

        /// <summary>
        /// Lets go of the moniker; the device cannot be bound after this.
        /// </summary>
        public void Dispose()
        {
            Mon = null;
        }
    }
}

/*
 * Drives one DirectShow video capture device. Activate binds the device moniker to a filter and
 * builds a filter graph. The capture pin is routed through a sample grabber set to 24-bit RGB, a
 * preview is rendered into a child window of the given handle, and the graph is run. Capture then
 * copies the grabber's latest buffered frame into a bitmap scaled to the size given to Activate.
 * Dispose stops the graph and releases the COM objects. The setup helpers must run in InitVideo's
 * order, because each one uses interfaces that the previous one stored.
 */
namespace SolriTor.Camera
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using DShowNET;
    using DShowNET.Device;

    public class CaptureDevice : IDisposable
    {
        private const int WS_CHILD = 0x40000000; //child window
        private const int WS_CLIPCHILDREN = 0x02000000; //exclude area used by child windows
        /// <summary>
        /// DirectShow's automation boolean true is -1; put_Visible takes it to show the preview
        /// window.
        /// </summary>
        private const int OATRUE = -1;

        private bool _disposed;
        private string _name;
        private DsDevice _device;
        private IBaseFilter _captureFilter;
        private IGraphBuilder _graphBuilder;
        private ICaptureGraphBuilder2 _captureGraphBuilder;
        private IVideoWindow _videoWindow;
        private IMediaControl _mediaControl;
        private IMediaEventEx _mediaEvent;
        private ISampleGrabber _sampleGrabber;
        private IBaseFilter _grabFilter;
        /// <summary>
        /// The device's negotiated frame size, read from the grabber's connected format during
        /// Activate.
        /// </summary>
        private int _widthDevice;
        private int _heightDevice;
        /// <summary>
        /// The output size that Capture scales each frame to.
        /// </summary>
        private int _width;
        private int _height;
        private IntPtr _previewHwnd;
        /// <summary>
        /// Only Right and Bottom are read, by ResizePreviewWindow.
        /// </summary>
        private Rectangle _previewRect;
        /// <summary>
        /// Copy of the grabber's connected format. It stays null until SetupGraph succeeds, and
        /// Capture reads the frame width and height from it.
        /// </summary>
        private VideoInfoHeader _videoInfoHeader;

        /// <summary>
        /// Only stores the device. Nothing is opened until Activate.
        /// </summary>
        public CaptureDevice(DsDevice device)
        {
            _device = device;
            _name = device.Name;
        }

        /// <summary>
        /// The finalizer passes false, so only the fields are cleared. The COM objects and _device
        /// are left alone.
        /// </summary>
        ~CaptureDevice()
        {
            Dispose(false);
        }

        public string Name
        {
            get { return _name; }
        }

        #region IDisposable メンバ
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                // _device and the COM objects are touched only when disposing, because from the
                // finalizer they may already have been finalized. The graph is stopped and each
                // COM object released once, so the camera is freed now.
                if (disposing == true)
                {
                    Deactivate();
                    // _videoWindow, _mediaControl, _mediaEvent and _grabFilter are interface casts
                    // of _graphBuilder and _sampleGrabber. They share those wrappers and are
                    // released with them, so they are not listed again.
                    foreach (object comObject in new object[] { _captureFilter, _graphBuilder, _captureGraphBuilder, _sampleGrabber })
                    {
                        if (comObject != null)
                        {
                            Marshal.ReleaseComObject(comObject);
                        }
                    }

                    _device.Dispose();
                }

                // Disposeで処理すべきアンマネージオブジェクトは以下です
                // インスタンスファイナライザでも呼ばれるので、
                // 以下の項目は何度呼ばれても安全な方法で破棄する必要があります
                _captureFilter = null;
                _graphBuilder = null;
                _captureGraphBuilder = null;
                _videoWindow = null;
                _mediaControl = null;
                _mediaEvent = null;
                _sampleGrabber = null;
                _grabFilter = null;

                _videoInfoHeader = null;
                // Set last, so any later Dispose call skips the whole body.
                _disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Builds and runs the graph, then records the device frame size and the output size that
        /// Capture scales to. Exceptions from starting the graph propagate, and a failed setup step
        /// throws InvalidOperationException.
        /// </summary>
        public void Activate(IntPtr previewHwnd, Rectangle previewRect, int width, int height)
        {
            // Stored before InitVideo because SetupVideoWindow calls ResizePreviewWindow, which
            // reads this rectangle.
            _previewRect = previewRect;
            // InitVideo returns false when a setup step fails. If Run fails, it rethrows the
            // exception instead.
            if (!InitVideo(_device.Mon, previewHwnd))
            {
                throw new InvalidOperationException(@"ビデオデバイスの初期化に失敗しました。");
            }

            // For example, a camera negotiated at 640x480 gives _widthDevice 640 and _heightDevice
            // 480, whatever width and height the caller asked for.
            _widthDevice = _videoInfoHeader.BmiHeader.Width;
            _heightDevice = _videoInfoHeader.BmiHeader.Height;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Does nothing before Activate, because _mediaControl is still null then. Errors from
        /// stopping are swallowed so Dispose can still release everything.
        /// </summary>
        public void Deactivate()
        {
            if (_mediaControl != null)
            {
                try
                {
                    _mediaControl.StopWhenReady();
                    _mediaControl.Stop();
                }
                catch (Exception)
                {
                    // Do Nothing...
                }
            }
        }

        /// <summary>
        /// Returns the latest frame scaled to the size given to Activate. Returns null before
        /// setup, before the grabber holds a frame, or when the width is not a multiple of 4 or
        /// either side is outside 32..4096.
        /// </summary>
        public Bitmap Capture()
        {
            // Videoストリームを正常に取得していないときは処理を終了
            if (_sampleGrabber == null || _videoInfoHeader == null)
            {
                return null;
            }

            // A negative Height (a top-down bitmap layout) fails the h < 32 test below, so such
            // frames return null.
            int w = _videoInfoHeader.BmiHeader.Width;
            int h = _videoInfoHeader.BmiHeader.Height;

            // SetBufferSamplesで取得できるサンプルサイズは、4バイトアライメントされたサイズ
            // CreateDIBSectionで作成できる最小構造が32x32ピクセルなので、そのサイズは確保しておきたい
            // 大き過ぎるのも困りので4096x4096として、
            // 異常な値が返ってきたらGrabディバイスの初期化作業からやり直したい…
            if ((w & 0x03) != 0 || w < 32 || w > 4096 || h < 32 || h > 4096)
            {
                return null;
            }

            int bufferSize = 0;
            // Passing IntPtr.Zero only asks for the required byte count, which comes back in
            // bufferSize.
            int hr = _sampleGrabber.GetCurrentBuffer(ref bufferSize, IntPtr.Zero);
            // This fails until the grabber has received its first sample.
            if (hr < 0)
            {
                return null;
            }

            // For example, 640x480 at 3 bytes per pixel needs 921600 bytes.
            byte[] pixels = new byte[bufferSize];

            // Pinned so the GC cannot move the array while native code writes into it and while
            // the Bitmap wraps its address.
            GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            IntPtr addr = handle.AddrOfPinnedObject();

            hr = _sampleGrabber.GetCurrentBuffer(ref bufferSize, addr);
            // For example, 640 * 3 = 1920 bytes per row. Because w is a multiple of 4, this is
            // already 4-byte aligned.
            int stride = w * 3;
            // DIB rows are stored bottom-up. Pointing at the last row and using a negative stride
            // makes the Bitmap read the top row first; for 640x480 the offset is 1920 * 479 =
            // 919680.
            addr = IntPtr.Add(addr, stride * (h - 1));
            Bitmap frame = new Bitmap(w, h, -stride, PixelFormat.Format24bppRgb, addr);

            // This constructor draws a scaled copy of the frame. The wrapping frame and the pinned
            // buffer can therefore be released immediately afterwards.
            Bitmap bitmap = new Bitmap(frame, _width, _height);
            frame.Dispose();
            handle.Free();

            return bitmap;
        }

        /// <summary>
        /// Each step returns false on failure. The graph is run only after the filters, the grabber
        /// format and the preview window are all in place.
        /// </summary>
        private bool InitVideo(UCOMIMoniker moniker, IntPtr previewHwnd)
        {
            try
            {
                // ビデオデバイスを取得
                if (!CreateCaptureDevice(moniker))
                {
                    return false;
                }

                // ビデオデバイスの制御用インタフェースの取得
                if (!GetInterfaces())
                {
                    return false;
                }

                // DirectShowのグラフ作成
                if (!SetupGraph())
                {
                    return false;
                }

                // ビデオウィンドウの初期化（表示用サーフィス作成）
                if (!SetupVideoWindow(previewHwnd))
                {
                    return false;
                }

                // 画像の取得を開始
                int hr = _mediaControl.Run();
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ビデオストリームを正常に読み込めません。\r\n" + ex.ToString());
                throw;
            }
        }

        private bool CreateCaptureDevice(UCOMIMoniker moniker)
        {
            Object capObject = null;

            try
            {
                Guid g = typeof(IBaseFilter).GUID;
                // BindToObject creates the capture filter that the moniker names.
                moniker.BindToObject(null, null, ref g, out capObject);
                _captureFilter = (IBaseFilter)capObject;
                // Cleared once ownership passes to _captureFilter, so the finally block releases
                // the object only if the cast above threw.
                capObject = null;
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("キャプチャデバイスを作成できません。\r\n" + ex.ToString());
                return false;
            }
            finally
            {
                if (capObject != null)
                {
                    Marshal.ReleaseComObject(capObject);
                    capObject = null;
                }
            }
        }

        private bool GetInterfaces()
        {
            Type comtype = null;
            Object comobj = null;

            try
            {
                // FilterGraph
                comtype = Type.GetTypeFromCLSID(Clsid.FilterGraph);
                if (comtype == null)
                {
                    // Thrown only to reach the catch, which turns it into a false return.
                    throw new NotImplementedException(@"DirectShowのFiterGraphオブジェクトが作成できません。");
                }

                comobj = Activator.CreateInstance(comtype);
                _graphBuilder = (IGraphBuilder)comobj;
                // Cleared after the hand-off, for the same reason as in CreateCaptureDevice:
                // finally releases only an object whose cast failed.
                comobj = null;

                // CaptureGraphBuilder2
                comtype = Type.GetTypeFromCLSID(Clsid.CaptureGraphBuilder2);
                comobj = Activator.CreateInstance(comtype);
                _captureGraphBuilder = (ICaptureGraphBuilder2)comobj;
                comobj = null;

                // SampleGrabber
                comtype = Type.GetTypeFromCLSID(Clsid.SampleGrabber);
                if (comtype == null)
                {
                    throw new NotImplementedException(@"DirectShowのSampleGrabberオブジェクトが作成できません。");
                }

                comobj = Activator.CreateInstance(comtype);
                _sampleGrabber = (ISampleGrabber)comobj;
                comobj = null;

                // These casts query other interfaces on the grabber and graph objects already
                // created; no new COM objects are made.
                _grabFilter = (IBaseFilter)_sampleGrabber;
                _mediaControl = (IMediaControl)_graphBuilder;
                _videoWindow = (IVideoWindow)_graphBuilder;
                _mediaEvent = (IMediaEventEx)_graphBuilder;

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("インタフェースの取得に失敗しました。\r\n" + ex.ToString());
                return false;
            }
            finally
            {
                if (comobj != null)
                {
                    Marshal.ReleaseComObject(comobj);
                    comobj = null;
                }
            }
        }

        private bool SetupGraph()
        {
            int hr;

            try
            {
                // キャプチャグラフビルダーにフィルタグラフを設定
                hr = _captureGraphBuilder.SetFiltergraph(_graphBuilder);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                // フィルタグラフにキャプチャデバイスを追加
                hr = _graphBuilder.AddFilter(_captureFilter, @"Video Capture Device");
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                // Grabber のメディアタイプを設定（24ビットRGB）
                AMMediaType mediaType = new AMMediaType();
                mediaType.majorType = MediaType.Video;
                mediaType.subType = MediaSubType.RGB24;
                mediaType.formatType = FormatType.VideoInfo;
                hr = _sampleGrabber.SetMediaType(mediaType);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                // Grabberフィルタをフィルタグラフに追加
                hr = _graphBuilder.AddFilter(_grabFilter, @"Frame Grab Filter");
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                Guid category = PinCategory.Capture;
                Guid type = MediaType.Video;

                // Connects the capture pin to the grabber. The null intermediate lets the builder
                // insert any filters it needs.
                hr = _captureGraphBuilder.RenderStream(ref category, ref type, _captureFilter, null, _grabFilter);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                category = PinCategory.Preview;
                type = MediaType.Video;

                // A null sink makes the builder connect the preview pin to a default video
                // renderer, whose window _videoWindow then controls.
                hr = _captureGraphBuilder.RenderStream(ref category, ref type, _captureFilter, null, null);
                if (hr < 0)
                {
                    // ビデオデバイスのフィルタに、プレビューピンが存在しない場合があります。
                    Marshal.ThrowExceptionForHR(hr);
                }

                // Grabber にメディアフォーマットを設定
                mediaType = new AMMediaType();
                // Returns the format actually negotiated. Its format block is allocated with
                // CoTaskMem, so it is freed right after being copied into _videoInfoHeader.
                hr = _sampleGrabber.GetConnectedMediaType(mediaType);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                if ((mediaType.formatType != FormatType.VideoInfo) || (mediaType.formatPtr == IntPtr.Zero))
                {
                    throw new NotSupportedException(@"キャプチャ(Grab)できないメディアフォーマットです。");
                }

                _videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));
                Marshal.FreeCoTaskMem(mediaType.formatPtr);
                mediaType.formatPtr = IntPtr.Zero;

                // バッファにサンプルをコピー
                hr = _sampleGrabber.SetBufferSamples(true);
                if (hr == 0)
                {
                    // 連続で画像を取得し続ける
                    hr = _sampleGrabber.SetOneShot(false);
                }

                if (hr == 0)
                {
                    // コールバックの設定（未使用なので）
                    hr = _sampleGrabber.SetCallback(null, 0);
                }

                // Any negative result from the three grabber calls above ends up here.
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("フィルターグラフの設定に失敗しました。" + ex.ToString());
                // Logged and reported as false; Activate turns this into
                // InvalidOperationException.
                return false;
            }

            return true;
        }

        private bool SetupVideoWindow(IntPtr previewHwnd)
        {
            _previewHwnd = previewHwnd;

            try
            {
                int hr;

                // ビデオウィンドウが表示される親ウィンドウのハンドルを設定
                hr = _videoWindow.put_Owner(previewHwnd);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                // ビデオウィンドウの子ウインドウ化
                hr = _videoWindow.put_WindowStyle(WS_CHILD | WS_CLIPCHILDREN);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                // ビデオウィンドウの表示位置を設定
                ResizePreviewWindow();

                // ビデオウィンドウを表示状態にする
                hr = _videoWindow.put_Visible(OATRUE);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ビデオウインドウ（表示領域）の初期化に失敗しました。\r\n" + ex.ToString());
                return false;
            }
        }

        public void ResizePreviewWindow()
        {
            // ビデオウィンドウをウィンドウに合わせて拡大
            if (_videoWindow != null)
            {
                // The window always sits at the host's origin, and Right and Bottom are used as
                // its width and height. For example, Rectangle(10, 20, 300, 200) gives a 310x220
                // window at 0,0. Does nothing before Activate.
                _videoWindow.SetWindowPosition(0, 0, _previewRect.Right, _previewRect.Bottom);
            }
        }
    }
}

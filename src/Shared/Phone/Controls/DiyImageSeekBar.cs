/*
 * Wraps a native RENVETODiyImageSeekBar, held in the base view's uiView, as a shared seek bar
 * control. Almost every property setter forwards straight to the native view. Colours are unpacked
 * from a packed ARGB uint, and geometry changes push a whole new frame. The nested listener is the
 * native view's delegate and turns its callbacks into the public events, dropping progress updates
 * that arrive within the BaseSeekBar throttle window.
 */
using CoreGraphics;
using Shared.IOS.TBL;
using Shared.IO;
using System;
using UIKit;

namespace Shared
{
    public class DiyImageSeekBar : BaseSeekBar
    {
        /// <summary>
        /// Handlers receive the nested listener as sender, not this seek bar.
        /// </summary>
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;
        OnProgressChangeListener mOnProgressChangeListener;
        /// <summary>
        /// The setter stores into uiView, so the native seek bar becomes this control's platform
        /// view.
        /// </summary>
        RENVETODiyImageSeekBar mRENVETODiyImageSeekBar
        {
            get => uiView as RENVETODiyImageSeekBar;
            set => uiView = value;
        }
        public DiyImageSeekBar()
        {
            // Every setter below dereferences this native view, so it is created here before any
            // property can be set; the delegate routes its callbacks back to this instance.
            mRENVETODiyImageSeekBar = new RENVETODiyImageSeekBar
            {
                MProgressChangedDelegate = new OnProgressChangeListener(this)
            };
        }

        /// <summary>
        /// X, Y, Width and Height each call this after storing their value, so setting all four
        /// re-initialises the native frame four times, each time with the current values of all
        /// four.
        /// </summary>
        void RefreshFrame()
        {
            mRENVETODiyImageSeekBar.InitWithFrameSeekBar(new CoreGraphics.CGRect(X, Y, Width, Height));
        }
        public override int Width
        {
            set
            {
                base.Width = value;
                RefreshFrame();
            }
            get => base.Width;
        }
        public override int Height
        {
            set
            {
                base.Height = value;
                RefreshFrame();
            }
            get => base.Height;
        }
        public override int X
        {
            set
            {
                base.X = value;
                RefreshFrame();
            }
            get => base.X;
        }
        public override int Y
        {
            set
            {
                base.Y = value;
                RefreshFrame();
            }
            get => base.Y;
        }

        public string ProgressBarUnitSring
        {
            set
            {
                mRENVETODiyImageSeekBar.SetProgressBarUnitSring(value);
            }
        }

        int maxValue = 100;
        public int MaxValue
        {
            set
            {
                maxValue = value;
                // Both bounds are sent together from the stored fields, so MinValue and MaxValue
                // can be set in either order and the native view ends with the current pair.
                mRENVETODiyImageSeekBar.SetMinAndMaxValue(this.minValue, this.maxValue);
            }
        }

        int minValue = 0;
        public int MinValue
        {
            set
            {
                minValue = value;
                mRENVETODiyImageSeekBar.SetMinAndMaxValue(this.minValue, this.maxValue);
            }
        }

        public int Progress
        {
            set
            {
                mRENVETODiyImageSeekBar.SetProgress(value);
            }
            // Reads the native view's value, so it reflects user dragging and not only the last
            // value set here.
            get => mRENVETODiyImageSeekBar.MProgress;
        }

        public uint ProgressBarColor
        {
            set
            {
                // ARGB layout: alpha is bits 24-31, red 16-23, green 8-15, blue 0-7; e.g.
                // 0x80FF0000 gives r=255, g=0, b=0, a=128, a half-transparent red. The other
                // colour setters use the same layout.
                byte al_r = (byte)((value / 256 / 256) % 256);
                byte al_g = (byte)((value / 256) % 256);
                byte al_b = (byte)(value % 256);
                byte al_a = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETODiyImageSeekBar.MProgressBarColor = UIColor.FromRGBA(al_r, al_g, al_b, al_a);
                mRENVETODiyImageSeekBar.SetNeedsDisplay();
            }
        }
        public uint SeekBarBackgroundColor
        {
            set
            {
                byte al_r = (byte)((value / 256 / 256) % 256);
                byte al_g = (byte)((value / 256) % 256);
                byte al_b = (byte)(value % 256);
                byte al_a = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETODiyImageSeekBar.MArcBackBarColor = UIColor.FromRGBA(al_r, al_g, al_b, al_a);
                mRENVETODiyImageSeekBar.SetNeedsDisplay();
            }
        }

        public int SeekBarPadding
        {
            set
            {
                mRENVETODiyImageSeekBar.SetSeekBarPadding(value);
            }
        }

        public int SeekBarViewHeight
        {
            set
            {
                mRENVETODiyImageSeekBar.SetProgressBarHeight(value);
            }
        }

        public int ThumbImageHeight
        {
            set
            {
                mRENVETODiyImageSeekBar.SetBitmapButtonHeight(value);
            }
        }

        string thumbImagePath;
        public string ThumbImagePath
        {
            set
            {
                // The path is stored before loading, so the getter returns it even when no image
                // could be loaded from it.
                thumbImagePath = value;
                UIImage image = UIImage.FromFile(FileUtils.GetImageFilePath(thumbImagePath));

                // A missing or unreadable file leaves the current thumb image in place.
                if(image == null)
                {
                    return;
                }

                mRENVETODiyImageSeekBar.SetBgBitmapButton(image);
            }

            get => thumbImagePath;
        }

        public bool IsOffline
        {
            set
            {
                mRENVETODiyImageSeekBar.SetOffline(value);
            }
        }

        public uint ProgressTextColor
        {
            set
            {
                byte al_r = (byte)((value / 256 / 256) % 256);
                byte al_g = (byte)((value / 256) % 256);
                byte al_b = (byte)(value % 256);
                byte al_a = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETODiyImageSeekBar.MProgressTextColor = UIColor.FromRGBA(al_r, al_g, al_b, al_a);
            }
        }

        public int ProgressTextSize
        {
            set
            {
                mRENVETODiyImageSeekBar.MProgressTextSize = value;
            }
        }

        public bool IsClickable
        {
            set
            {
                mRENVETODiyImageSeekBar.IsClickable = value;
            }
        }
        public bool IsProgressTextShow
        {
            set
            {
                mRENVETODiyImageSeekBar.IsProgressTextShow = value;
            }
        }

        //事件监听
        public class OnProgressChangeListener : Shared.IOS.TBL.RENVETOSeekBarProgressChangedDelegate
        {
            /// <summary>
            /// Held weakly because the owning seek bar's native view keeps this listener as its
            /// delegate, so neither keeps the other alive.
            /// </summary>
            [Weak]
            DiyImageSeekBar _DiyImageSeekBar;
            public OnProgressChangeListener(DiyImageSeekBar view)
            {
                _DiyImageSeekBar = view;
            }

            /// <summary>
            /// At most one drag update per ProgressChangeDelayTime reaches OnProgressChangedEvent;
            /// with 300 ms, updates at 0, 100 and 350 ms deliver only the 0 and 350 ms ones.
            /// </summary>
            public override void OnProgressChanged(int mProgress)
            {
                if (_DiyImageSeekBar.IsProgressChangeDelay())
                {
                    return;
                }

                _DiyImageSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
            }
            public override void OnStartTrackingTouch()
            {
                _DiyImageSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }
            /// <summary>
            /// The end value goes to OnProgressChangedEvent without the throttle, so listeners get
            /// the final position even if the last drag updates were dropped.
            /// </summary>
            public override void OnStopTrackingTouch(int mProgress)
            {
                _DiyImageSeekBar.OnProgressChangedEvent?.Invoke(this, mProgress);
                _DiyImageSeekBar.OnStopTrackingTouchEvent?.Invoke(this, mProgress);
            }
        }
    }
}

// Working replacement of the native seek bar bound as Shared.IOS.TBL: it keeps what is set on it,
// and its touches move the progress and tell its delegate; nothing is drawn.
using System;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Shared.IOS.TBL
{
    public abstract class RENVETOSeekBarProgressChangedDelegate : NSObject
    {
        public abstract void OnProgressChanged(int mProgress);

        public abstract void OnStartTrackingTouch();

        public abstract void OnStopTrackingTouch(int mProgress);
    }

    public class RENVETODiyImageSeekBar : UIView
    {
        public RENVETOSeekBarProgressChangedDelegate MProgressChangedDelegate { get; set; }

        public int MMinValue { get; private set; }

        public int MMaxValue { get; private set; } = 100;

        public int MProgress { get; private set; }

        public int MSeekBarPadding { get; private set; }

        public int MProgressBarHeight { get; private set; }

        public int MBitmapButtonHeight { get; private set; }

        public UIImage MBgBitmapButton { get; private set; }

        public bool MOffline { get; private set; }

        public string MProgressBarUnitSring { get; private set; }

        public UIColor MProgressBarColor { get; set; }

        public UIColor MArcBackBarColor { get; set; }

        public UIColor MProgressTextColor { get; set; }

        public int MProgressTextSize { get; set; }

        public bool IsClickable { get; set; } = true;

        public bool IsProgressTextShow { get; set; }

        public void InitWithFrameSeekBar(CGRect frame)
        {
            Frame = frame;
        }

        public void SetMinAndMaxValue(int minValue, int maxValue)
        {
            MMinValue = minValue;
            MMaxValue = maxValue;
            SetProgress(MProgress);
        }

        public void SetProgress(int progress)
        {
            MProgress = Math.Clamp(progress, MMinValue, Math.Max(MMinValue, MMaxValue));
        }

        public void SetSeekBarPadding(int padding) => MSeekBarPadding = padding;

        public void SetProgressBarHeight(int height) => MProgressBarHeight = height;

        public void SetBitmapButtonHeight(int height) => MBitmapButtonHeight = height;

        public void SetBgBitmapButton(UIImage image) => MBgBitmapButton = image;

        public void SetOffline(bool offline) => MOffline = offline;

        public void SetProgressBarUnitSring(string unit) => MProgressBarUnitSring = unit;

        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            if (TrackTouch(touches))
            {
                MProgressChangedDelegate?.OnStartTrackingTouch();
                MProgressChangedDelegate?.OnProgressChanged(MProgress);
            }
        }

        public override void TouchesMoved(NSSet touches, UIEvent evt)
        {
            if (TrackTouch(touches))
            {
                MProgressChangedDelegate?.OnProgressChanged(MProgress);
            }
        }

        public override void TouchesEnded(NSSet touches, UIEvent evt)
        {
            if (TrackTouch(touches))
            {
                MProgressChangedDelegate?.OnStopTrackingTouch(MProgress);
            }
        }

        /// <summary>
        /// Moves the progress to the touch's x across the bar inside its padding; false when the bar takes no touches.
        /// </summary>
        bool TrackTouch(NSSet touches)
        {
            if (MOffline || !IsClickable)
            {
                return false;
            }

            nfloat x = (touches.AnyObject as UITouch).LocationInView(this).X;
            double ratio = (double)((x - MSeekBarPadding) / (Frame.Width - 2 * MSeekBarPadding));
            SetProgress(MMinValue + (int)Math.Round(ratio * (MMaxValue - MMinValue)));
            return true;
        }
    }
}

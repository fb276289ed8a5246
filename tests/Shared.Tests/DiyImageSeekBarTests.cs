/*
 * Checks DiyImageSeekBar through its native RENVETODiyImageSeekBar: settings must show up on the
 * native bar, and touches raised by hand on it must come back as start, progress and stop events.
 * xUnit builds a new instance for every test, so each test gets a fresh bar and event list. Drag
 * turns a list of x positions into one touch sequence and records each event as a string, so a
 * test compares the whole order at once.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using Shared;
using Shared.IOS.TBL;
using UIKit;
using Xunit;

public class DiyImageSeekBarTests
{
    // The bar's usable track runs from x 20 to x 320: progress 0..200 over 300 points.
    readonly DiyImageSeekBar seekBar = new DiyImageSeekBar { Width = 340, Height = 60, MaxValue = 200, SeekBarPadding = 20 };
    readonly List<string> events = new List<string>();

    RENVETODiyImageSeekBar NativeBar => (RENVETODiyImageSeekBar)seekBar.RealView;

    /// <summary>
    /// The first x is the touch down, the last is the touch up, and any between are moves. With one
    /// x, down and up fall on the same point; an empty list throws.
    /// </summary>
    void Drag(params int[] xs)
    {
        seekBar.OnStartTrackingTouchEvent = (sender, e) => events.Add("start");
        seekBar.OnProgressChangedEvent = (sender, progress) => events.Add($"progress {progress}");
        seekBar.OnStopTrackingTouchEvent = (sender, progress) => events.Add($"stop {progress}");
        NSSet At(int x) => new NSSet(new UITouch(new CGPoint(x, 30)));

        NativeBar.TouchesBegan(At(xs[0]), new UIEvent());
        for (int i = 1; i < xs.Length - 1; i++)
        {
            NativeBar.TouchesMoved(At(xs[i]), new UIEvent());
        }

        NativeBar.TouchesEnded(At(xs[xs.Length - 1]), new UIEvent());
    }

    [Fact]
    public void SettingsReachTheNativeBar()
    {
        seekBar.X = 10;
        seekBar.Y = 700;
        seekBar.MinValue = 10;
        // 500 is past MaxValue 200, and the test expects Progress to read 200.
        seekBar.Progress = 500;
        // Colors are ARGB words: 0x80112233 must arrive as red 0x11, green 0x22, blue 0x33 and
        // alpha 0x80.
        seekBar.ProgressBarColor = 0x80112233;
        seekBar.SeekBarBackgroundColor = 0xFF445566;
        seekBar.ProgressTextColor = 0x01020304;
        seekBar.ThumbImagePath = "thumb.png";
        UIImage thumb = NativeBar.MBgBitmapButton;
        // Needs thumb.png beside the test binary. Pointing at a missing file must keep the image
        // already loaded, while ThumbImagePath still reads the new name.
        seekBar.ThumbImagePath = "missing.png";

        Assert.Equal(new CGRect(10, 700, 340, 60), NativeBar.Frame);
        Assert.Equal((10, 200, 200), (NativeBar.MMinValue, NativeBar.MMaxValue, seekBar.Progress));
        Assert.Equal(UIColor.FromRGBA(0x11, 0x22, 0x33, 0x80), NativeBar.MProgressBarColor);
        Assert.Equal(UIColor.FromRGBA(0x44, 0x55, 0x66, 0xFF), NativeBar.MArcBackBarColor);
        Assert.Equal(UIColor.FromRGBA(0x02, 0x03, 0x04, 0x01), NativeBar.MProgressTextColor);
        Assert.NotNull(thumb);
        Assert.Same(thumb, NativeBar.MBgBitmapButton);
        Assert.Equal("missing.png", seekBar.ThumbImagePath);
    }

    [Fact]
    public void DragReportsStartProgressAndStop()
    {
        seekBar.ProgressChangeDelayTime = 0;
        // At x 20 the ratio is 0, at 95 it is 0.25, at 170 it is 0.5, and at 320 it is 1. With no
        // delay, every report comes through, including 200 again just before stop.
        Drag(20, 95, 170, 320);

        Assert.Equal(new[] { "start", "progress 0", "progress 50", "progress 100", "progress 200", "stop 200" }, events);
    }

    [Fact]
    public void ProgressReportsWithinTheDelayAreDroppedButTheLastOneIsKept()
    {
        // With an hour's delay, the moves to 50 and 100 fall inside it and are dropped, but the
        // last value, 200, is still reported before stop.
        seekBar.ProgressChangeDelayTime = (int)TimeSpan.FromHours(1).TotalMilliseconds;
        Drag(20, 95, 170, 320);

        Assert.Equal(new[] { "start", "progress 0", "progress 200", "stop 200" }, events);
    }
}

// Shared's controls, driven as an iOS host would drive them: touches and scroll events are raised by hand.
using System;
using CoreGraphics;
using Foundation;
using Shared;
using Shared.IOS.TBL;
using UIKit;

// A 375 × 812 root matches the stub screen, on which the default paddings come out as 17 and 34
// points.
var root = new ViewGroup { Width = 375, Height = 812 };
var pages = new HorizontalPages { Width = 375, Height = 500 };
// The pager joins root before PageIndex is set, because the tests show that a pager without a
// parent only stores the index and does not scroll.
root.AddChidren(pages);
for (int i = 0; i < 4; i++)
{
    pages.AddChidren(new View());
}

var scrollView = (UIScrollView)pages.RealView.Subviews[0];
pages.PageChange = (sender, index) => Console.WriteLine($"  PageChange: {index}");
pages.TouchAction = (sender, action, point) => Console.WriteLine($"  TouchEvent: {action} at {point.X},{point.Y}");

void PrintPages(string title)
{
    Console.WriteLine($"{title}: PageIndex {pages.PageIndex}, ContentOffset.X {scrollView.ContentOffset.X}, ContentSize.Width {scrollView.ContentSize.Width}");
    foreach (UIView page in scrollView.Subviews)
    {
        var m = page.Layer.Transform.Matrix;
        // A turn by a about the y axis puts cos a in M11 and −sin a in M13, so a page turned 90
        // degrees has M11 0 and M13 −1, and Atan2(1, 0) prints 90.
        Console.WriteLine($"  page X {page.Frame.X}, Width {page.Frame.Width}, Height {page.Frame.Height}, turned {(int)Math.Round(Math.Atan2(-m.M13, m.M11) * 180 / Math.PI)} degrees");
    }
}

PrintPages("Four pages, default paddings");
pages.JMBJ = 20;
pages.TCBJ = 30;
PrintPages("JMBJ 20, TCBJ 30");

Console.WriteLine("PageIndex = 2");
pages.PageIndex = 2;
PrintPages("After PageIndex = 2");

Console.WriteLine("Swipe to ContentOffset.X 1000, finger lifts");
// After JMBJ 20 and TCBJ 30, one step is 275 + 20 = 295 points, so offset 1000 lies near page
// 3.39. With decelerate false the pager picks its page at once instead of waiting for
// deceleration.
scrollView.ContentOffset = new CGPoint(1000, 0);
scrollView.OnDraggingEnded(false);
PrintPages("After the swipe");

Console.WriteLine("Touch down and up on the pages");
scrollView.TouchesBegan(new NSSet(new UITouch(new CGPoint(40, 60))), new UIEvent());
scrollView.TouchesEnded(new NSSet(new UITouch(new CGPoint(90, 60))), new UIEvent());
pages.ScrollEnabled = false;
Console.WriteLine($"ScrollEnabled = false reaches the scroll view: {scrollView.ScrollEnabled}");

Console.WriteLine("RemoveAt(3), the page shown");
pages.RemoveAt(3);
PrintPages("After RemoveAt(3)");

Console.WriteLine("Mistake: PageIndex = 7, past the last page");
// Only pages 0..2 remain, so 7 is ignored and no PageChange is printed.
pages.PageIndex = 7;
Console.WriteLine($"  ignored, PageIndex stays {pages.PageIndex}");

// 0xFF3366CC is read as ARGB, as the tests show for other colors, giving red 0x33, green 0x66,
// blue 0xCC and alpha 0xFF. A delay of 0 lets every progress report through.
var seekBar = new DiyImageSeekBar
{
    X = 20,
    Y = 600,
    Width = 340,
    Height = 60,
    MinValue = 0,
    MaxValue = 200,
    SeekBarPadding = 20,
    ThumbImagePath = "thumb.png",
    ProgressBarColor = 0xFF3366CC,
    ProgressChangeDelayTime = 0,
};
root.AddChidren(seekBar);
var nativeBar = (RENVETODiyImageSeekBar)seekBar.RealView;
Console.WriteLine($"DiyImageSeekBar: frame {nativeBar.Frame}, range {nativeBar.MMinValue}..{nativeBar.MMaxValue}, thumb image set {nativeBar.MBgBitmapButton != null}, bar color {nativeBar.MProgressBarColor}");

seekBar.OnStartTrackingTouchEvent = (sender, e) => Console.WriteLine("  start tracking");
seekBar.OnProgressChangedEvent = (sender, progress) => Console.WriteLine($"  progress {progress}");
seekBar.OnStopTrackingTouchEvent = (sender, progress) => Console.WriteLine($"  stop tracking at {progress}");
// Padding 20 on a 340-wide bar leaves a 300-point track for 0..200. So x 95 gives (95 − 20) / 300
// × 200 = 50, x 170 gives 100, and x 320 gives 200, reported again just before stop.
Console.WriteLine("Drag the bar from x 20 over 95 and 170 to 320");
nativeBar.TouchesBegan(new NSSet(new UITouch(new CGPoint(20, 30))), new UIEvent());
nativeBar.TouchesMoved(new NSSet(new UITouch(new CGPoint(95, 30))), new UIEvent());
nativeBar.TouchesMoved(new NSSet(new UITouch(new CGPoint(170, 30))), new UIEvent());
nativeBar.TouchesEnded(new NSSet(new UITouch(new CGPoint(320, 30))), new UIEvent());

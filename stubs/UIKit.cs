// Stand-in of Xamarin.iOS's UIKit: views keep their frames, subviews and transforms, and touches
// and scroll events are raised by the host (an example or a test) as a finger would; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIView : NSObject
    {
        readonly List<UIView> subviews = new List<UIView>();

        public CGRect Frame { get; set; }

        public UIView Superview { get; private set; }

        public UIView[] Subviews => subviews.ToArray();

        public nint Tag { get; set; }

        public CALayer Layer { get; } = new CALayer();

        public virtual void AddSubview(UIView view)
        {
            view.RemoveFromSuperview();
            subviews.Add(view);
            view.Superview = this;
        }

        public void RemoveFromSuperview()
        {
            Superview?.subviews.Remove(this);
            Superview = null;
        }

        public void SetNeedsDisplay()
        {
        }

        public virtual void TouchesBegan(NSSet touches, UIEvent evt)
        {
        }

        public virtual void TouchesMoved(NSSet touches, UIEvent evt)
        {
        }

        public virtual void TouchesEnded(NSSet touches, UIEvent evt)
        {
        }

        public virtual void TouchesCancelled(NSSet touches, UIEvent evt)
        {
        }
    }

    public class UIScrollView : UIView
    {
        /// <summary>
        /// Setting this raises no event in this stub, whereas UIKit tells the delegate that the
        /// view scrolled.
        /// </summary>
        public CGPoint ContentOffset { get; set; }

        public CGSize ContentSize { get; set; }

        public bool ScrollEnabled { get; set; } = true;

        public bool ShowsHorizontalScrollIndicator { get; set; } = true;

        public event EventHandler DecelerationStarted;

        public event EventHandler<DraggingEventArgs> DraggingEnded;

        /// <summary>
        /// The finger has lifted and the view starts to slow down.
        /// </summary>
        public void OnDecelerationStarted()
        {
            DecelerationStarted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The finger has lifted; decelerate tells whether the view goes on moving.
        /// </summary>
        public void OnDraggingEnded(bool decelerate)
        {
            DraggingEnded?.Invoke(this, new DraggingEventArgs(decelerate));
        }

        public void ScrollRectToVisible(CGRect rect, bool animated)
        {
            ContentOffset = new CGPoint(
                ScrollTo(ContentOffset.X, rect.X, rect.Width, Frame.Width, ContentSize.Width),
                ScrollTo(ContentOffset.Y, rect.Y, rect.Height, Frame.Height, ContentSize.Height));
        }

        static nfloat ScrollTo(nfloat offset, nfloat start, nfloat length, nfloat visible, nfloat content)
        {
            if (start + length > offset + visible)
            {
                offset = start + length - visible;
            }

            if (start < offset)
            {
                offset = start;
            }

            return nfloat.Max(0, nfloat.Min(offset, content - visible));
        }
    }

    public class DraggingEventArgs : EventArgs
    {
        public DraggingEventArgs(bool decelerate)
        {
            Decelerate = decelerate;
        }

        public bool Decelerate { get; }
    }

    public class UIImageView : UIView
    {
    }

    public class UIImage : NSObject
    {
        public static UIImage FromFile(string filename)
        {
            return File.Exists(filename) ? new UIImage() : null;
        }
    }

    public record UIColor(byte Red, byte Green, byte Blue, byte Alpha)
    {
        public static UIColor FromRGBA(byte red, byte green, byte blue, byte alpha)
        {
            return new UIColor(red, green, blue, alpha);
        }
    }

    public class UIEvent
    {
    }

    /// <summary>
    /// A touch at a point of the view that the host raises it on; the controls ask for the point in that view.
    /// </summary>
    public class UITouch : NSObject
    {
        readonly CGPoint location;

        public UITouch(CGPoint location)
        {
            this.location = location;
        }

        /// <summary>
        /// The view argument is ignored here, whereas UIKit converts the point into that view's
        /// coordinates.
        /// </summary>
        public CGPoint LocationInView(UIView view)
        {
            return location;
        }
    }

    public class UIScreen
    {
        public static UIScreen MainScreen { get; } = new UIScreen();

        /// <summary>
        /// An iPhone's screen, in points.
        /// </summary>
        public CGRect Bounds { get; } = new CGRect(0, 0, 375, 812);
    }
}

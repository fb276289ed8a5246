/*
 * Lays child views out as horizontal pages in a UIScrollView, each page narrower than the control
 * so its neighbours show at the sides, and tilts the current page's neighbours in 3D. Adding,
 * removing and resizing call ReLocation, which sets every page frame and the content size from
 * mPageWidth and the paddings that RefreshScrollWidth derives from the frame width. When a drag
 * ends, the inner scroll view rounds its offset to a page and sets PageIndex, which scrolls to
 * that page, reapplies the 3D transforms and raises PageChange only when the page actually
 * changed.
 */
using System;
using System.Collections.Generic;
using UIKit;
using CoreGraphics;
using Foundation;
using System.Drawing;
using CoreAnimation;

namespace Shared
{
    public class HorizontalPages : ViewGroup
    {
        /// <summary>
        /// Inner scroll view that forwards touches to the owner's TouchEvent and turns drag ends
        /// into PageIndex updates.
        /// </summary>
        private class MyHorizontalPages : UIScrollView
        {
            [Weak]
            private HorizontalPages HorizontalPages;
            private bool bMove;//表示是否有拖动

            private int mTouchSlop = 20;

            public MyHorizontalPages(HorizontalPages HorizontalPages)
            {
                this.HorizontalPages = HorizontalPages;

                //scroll後
                DecelerationStarted += (object s, EventArgs e) =>
                {
                    // Offset to page by rounding to nearest: with mScrollWidth 850, an offset of
                    // 1300 gives 1.53, so page 2. The page is taken from the offset as the finger
                    // lifts; drags with no momentum are handled in DraggingEnded, so each drag
                    // sets PageIndex once.
                    int index = Convert.ToInt32((double)((s as MyHorizontalPages).ContentOffset.X / this.HorizontalPages.mScrollWidth));
                    this.HorizontalPages.PageIndex = index;
                };

                DraggingEnded += (s, e) =>
                {
                    MyHorizontalPages scrollView = s as MyHorizontalPages;

                    if (!e.Decelerate)
                    {
                        int index = Convert.ToInt32((double)(scrollView.ContentOffset.X / this.HorizontalPages.mScrollWidth));
                        this.HorizontalPages.PageIndex = index;
                    }
                };

            }

            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                // Null-conditional because the owner is held weakly; the location of one touch in
                // the set is reported in this view's coordinates.
                HorizontalPages?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                HorizontalPages?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                HorizontalPages?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }

            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                HorizontalPages?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }

            /// <summary>
            /// Subviews is indexed by page number throughout this class, so scroll indicator views
            /// are kept out: any plain UIImageView is dropped unless its Tag is int.MinValue, as is
            /// any view whose description names the scroll indicator class. A page that is a plain
            /// UIImageView therefore needs that tag.
            /// </summary>
            public override void AddSubview(UIView view)
            {
                if ((view.GetType() == typeof(UIImageView))
                    && view.Tag != int.MinValue)
                {
                    return;
                }

                if (view.ToString().Contains("UIScrollViewScrollIndicator"))
                {
                    return;
                }

                base.AddSubview(view);
            }
        }

        public HorizontalPages()
        {
            viewGroup = new UIView();
            iosUIScrolView = new MyHorizontalPages(this);
            realViewGroup = iosUIScrolView;
            iosUIScrolView.ShowsHorizontalScrollIndicator = false;
            viewGroup.AddSubview(iosUIScrolView);
            // Construction defaults; the JMBJ and TCBJ setters later recompute _RowPadding as
            // _TCBJ + _PagePadding.
            _PagePadding = Application.GetRealWidth(50);
            _RowPadding = Application.GetRealWidth(100);
            _TCBJ = Application.GetRealWidth(50);
        }

        private readonly MyHorizontalPages iosUIScrolView;

        public Action<HorizontalPages, int> PageChange;

        int _PagePadding;
        public int JMBJ
        {
            get
            {
                return _PagePadding;
            }

            // Changing either padding recomputes _RowPadding, the page widths and the whole
            // layout.
            set
            {
                _PagePadding = value;
                _RowPadding = _TCBJ + _PagePadding;
                RefreshScrollWidth();
                ReLocation();
            }
        }

        int _RowPadding;

        int _TCBJ;
        public int TCBJ
        {
            get
            {
                return _TCBJ;
            }

            set
            {
                _TCBJ = value;
                _RowPadding = _TCBJ + _PagePadding;
                RefreshScrollWidth();
                ReLocation();
            }
        }

        /// <summary>
        /// mPageWidth is each page's width; mScrollWidth adds one _PagePadding gap and is the
        /// distance between page origins, used to turn offsets into page numbers.
        /// </summary>
        int mScrollWidth;
        int mPageWidth;
        void RefreshScrollWidth()
        {
            // Example: frame width 1000, _RowPadding 100 and _PagePadding 50 give mPageWidth 800
            // and mScrollWidth 850.
            mScrollWidth = (int)RealView.Frame.Width - 2 * _RowPadding + _PagePadding;
            mPageWidth = (int)RealView.Frame.Width - 2 * _RowPadding;
        }

        void RefreshPageView()
        {
            RefreshViewWithTransform3D();
        }

        nfloat transformAngle = (nfloat)(Math.PI / 6);
        /// <summary>
        /// 设置旋转角度
        /// </summary>
        public int TransformAngle
        {
            set
            {
                // Degrees to radians; the default is 30 degrees. The new angle takes effect at the
                // next transform refresh, on a page change or relocation.
                transformAngle = (nfloat)(value * Math.PI / 180);
            }
        }

        /// <summary>
        /// 只有 pageIndex及其上下两个元素是3d的
        /// </summary>
        public void RefreshViewWithTransform3D()
        {
            if (iosUIScrolView.Subviews.Length == 0)
            {
                return;
            }

            if (PageIndex > iosUIScrolView.Subviews.Length - 1)
            {
                PageIndex = iosUIScrolView.Subviews.Length - 1;
            }

            CATransform3D transform3D = CATransform3D.Identity;
            // A small negative m34 adds perspective with an eye distance of 500 points, so y-axis
            // rotations show depth instead of just narrowing the view.
            transform3D.m34 = (nfloat)(-0.002);
            CATransform3D t3D1 = transform3D.Rotate(0, 0.0f, 1.0f, 0.0f);
            // Only the current page and its two neighbours get a transform here; pages farther
            // away keep whatever transform they last received.
            iosUIScrolView.Subviews[PageIndex].Layer.Transform = t3D1;

            if (PageIndex - 1 >= 0)
            {
                // The previous page turns by +angle and the next by -angle about the vertical
                // axis, so they tilt in opposite directions.
                CATransform3D t3D2 = transform3D.Rotate(transformAngle, 0.0f, 1.0f, 0.0f);
                iosUIScrolView.Subviews[PageIndex - 1].Layer.Transform = t3D2;
            }

            if (PageIndex <= iosUIScrolView.Subviews.Length - 2)
            {
                CATransform3D t3D3 = transform3D.Rotate((-1) * transformAngle, 0.0f, 1.0f, 0.0f);
                iosUIScrolView.Subviews[PageIndex + 1].Layer.Transform = t3D3;
            }
        }

        void RefreshView()
        {
            if (iosUIScrolView.Subviews.Length == 0)
            {
                return;
            }

            if (PageIndex > iosUIScrolView.Subviews.Length - 1)
            {
                PageIndex = iosUIScrolView.Subviews.Length - 1;
            }

            if (PageIndex == 0)
            {
                CGRect index = iosUIScrolView.Subviews[0].Frame;
                index.Height = iosUIScrolView.Frame.Height;
                index.Y = 0;
                iosUIScrolView.Subviews[0].Frame = index;

                if (iosUIScrolView.Subviews.Length > 1)
                {
                    CGRect t1 = iosUIScrolView.Subviews[1].Frame;
                    t1.Height = iosUIScrolView.Frame.Height - 40;
                    t1.Y = 20;
                    iosUIScrolView.Subviews[1].Frame = t1;
                }
            }
            else
            {
                CGRect index = iosUIScrolView.Subviews[PageIndex].Frame;
                index.Height = iosUIScrolView.Frame.Height;
                index.Y = 0;
                iosUIScrolView.Subviews[PageIndex].Frame = index;

                CGRect pre = iosUIScrolView.Subviews[PageIndex - 1].Frame;
                pre.Height = iosUIScrolView.Frame.Height - 40;
                pre.Y = 20;
                iosUIScrolView.Subviews[PageIndex - 1].Frame = pre;

                if (PageIndex <= iosUIScrolView.Subviews.Length - 2)
                {
                    CGRect next = iosUIScrolView.Subviews[PageIndex + 1].Frame;
                    next.Height = iosUIScrolView.Frame.Height - 40;
                    next.Y = 20;
                    iosUIScrolView.Subviews[PageIndex + 1].Frame = next;
                }
            }
        }

        public bool ScrollEnabled
        {
            set
            {
                iosUIScrolView.ScrollEnabled = value;
            }

            get
            {
                return iosUIScrolView.ScrollEnabled;
            }
        }

        int pageIndex = 0;
        public int PageIndex
        {
            set
            {
                // Out-of-range values, including -1, are ignored and leave the current page
                // unchanged.
                if (value < 0 || ChildrenCount <= value)
                {
                    return;
                }

                int oldPageIndex = pageIndex;
                pageIndex = value;

                // The index is stored before this check, so a value set before the view can
                // refresh is kept and only the scroll and transforms are skipped.
                if (!IsCanRefresh)
                {
                    return;
                }

                var size = iosUIScrolView.Frame.Size;
                RefreshPageView();

                var rect = new CGRect(pageIndex * size.Width, 0, size.Width, size.Height);

                // The scroll target is the page's X minus _RowPadding, which with ReLocation's
                // layout equals pageIndex * mScrollWidth; page 2 sits at 1800 in the example, so
                // the target is 1700. Page 0 keeps the rect at 0.
                if (pageIndex != 0)
                {
                    CGRect preRect = iosUIScrolView.Subviews[pageIndex].Frame;
                    nfloat preNextItemsCF = preRect.X - _RowPadding;

                    rect = new CGRect(preNextItemsCF, 0, size.Width, size.Height);
                }

                // The rect has the scroll view's own size, so scrolling it into view without
                // animation moves the content offset to its X.
                iosUIScrolView.ScrollRectToVisible(rect, false);

                if (oldPageIndex != pageIndex)
                {
                    PageChange?.Invoke(this, pageIndex);
                }
            }

            get
            {
                return pageIndex;
            }
        }

        /// <summary>
        /// Until Width, JMBJ or TCBJ has been set, mPageWidth is 0 and the relocated pages get zero
        /// width.
        /// </summary>
        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            ReLocation();
        }

        /// <summary>
        /// 用于排序，使用前先测完尺寸
        /// </summary>
        public virtual void ReLocation()
        {
            if (iosUIScrolView.Subviews.Length == 0)
            {
                return;
            }

            //尺寸调整
            CGRect fir = iosUIScrolView.Subviews[0].Frame;
            // The first page starts at _RowPadding, leaving room for the left margin.
            fir.X = _RowPadding;
            fir.Y = 0;
            fir.Width = mPageWidth;
            fir.Height = iosUIScrolView.Frame.Height;
            iosUIScrolView.Subviews[0].Frame = fir;

            for (int i = 1; i < iosUIScrolView.Subviews.Length; i++)
            {
                CGRect view = iosUIScrolView.Subviews[i].Frame;

                view.Width = mPageWidth;
                view.Height = iosUIScrolView.Frame.Height;
                view.Y = 0;
                // Each later page sits one mScrollWidth further: in the example pages start at
                // 100, 950 and 1800.
                view.X = _RowPadding + (mPageWidth + _PagePadding) * i;

                iosUIScrolView.Subviews[i].Frame = view;
            }

            // Content ends _RowPadding past the last page so its scroll target is reachable: three
            // pages in the example end at 2600, content is 2700, and the maximum offset 1700
            // equals page 2's target.
            iosUIScrolView.ContentSize = new CGSize(iosUIScrolView.Subviews[iosUIScrolView.Subviews.Length - 1].Frame.Right + _RowPadding, iosUIScrolView.Frame.Height);
            RefreshPageView();
        }

        bool IsCanRefresh { get => IsCanInitView; }


        public override int Width
        {
            set
            {
                base.Width = value;
                // Page widths depend on the frame width, so they are recomputed before relocating.
                RefreshScrollWidth();
                ReLocation();
            }

            get => base.Width;
        }

        public override int Height
        {
            set
            {
                base.Height = value;
            }
            get => base.Height;
        }

        internal override void Remove(View view)
        {
            base.Remove(view);
            ReLocation();

            // If the current page was past the new end, the last page becomes current; with no
            // children left the target is -1, which the setter ignores.
            if (PageIndex > (ChildrenCount - 1))
            {
                PageIndex = ChildrenCount - 1;
            }
        }

        public override void RemoveAll()
        {
            base.RemoveAll();
            ReLocation();
            // With no children the setter ignores 0 as well, so pageIndex keeps its old value
            // until pages are added.
            PageIndex = 0;
        }

        public override void RemoveAt(int index)
        {
            // Out-of-range indexes are ignored; valid ones go through Remove, so relocation and
            // page clamping apply.
            if (viewList.Count - 1 < index || index < 0)
            {
                return;
            }

            Remove(viewList[index]);
        }
    }
}

/*
 * Checks HorizontalPages through its scroll view: page frames and content size for given paddings,
 * PageIndex scrolling, turning and range checks, swipes that pick a page from ContentOffset,
 * removal, and touch forwarding. AddPages builds the pager, by default inside a parent ViewGroup,
 * and then records each PageChange index, so a test can compare the order of reported pages. The
 * 375-point stub screen fixes every number used.
 */
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using Shared;
using UIKit;
using Xunit;

public class HorizontalPagesTests
{
    // On the 375-point screen the default paddings are GetRealWidth(50) = 17 between pages and
    // 34 at each side, so a page is 375 - 2 * 34 = 307 wide and one scroll step is 307 + 17 = 324.
    readonly HorizontalPages pages = new HorizontalPages { Width = 375, Height = 500 };
    readonly List<int> pageChanges = new List<int>();

    UIScrollView ScrollView => (UIScrollView)pages.RealView.Subviews[0];

    /// <summary>
    /// The parent comes first because PageIndex only scrolls once the pager has one. The handler is
    /// hooked after the pages are added, so only later page changes are recorded.
    /// </summary>
    void AddPages(int count, bool addToParent = true)
    {
        if (addToParent)
        {
            new ViewGroup().AddChidren(pages);
        }

        for (int i = 0; i < count; i++)
        {
            pages.AddChidren(new View());
        }

        pages.PageChange = (sender, index) => pageChanges.Add(index);
    }

    nfloat[] PageXs => ScrollView.Subviews.Select(page => page.Frame.X).ToArray();

    [Fact]
    public void LaysPagesOutWithDefaultAndSetPaddings()
    {
        AddPages(3);
        // Page i sits at 34 + i × 324, giving 34, 358 and 682.
        Assert.Equal(new nfloat[] { 34, 358, 682 }, PageXs);
        Assert.All(ScrollView.Subviews, page => Assert.Equal(new CGRect(page.Frame.X, 0, 307, 500), page.Frame));
        // The content width is the last page's right edge plus the side padding: 682 + 307 + 34 =
        // 1023.
        Assert.Equal(new CGSize(682 + 307 + 34, 500), ScrollView.ContentSize);

        pages.JMBJ = 20;
        pages.TCBJ = 30;
        // With JMBJ 20 and TCBJ 30, the pages start at 50 and are 375 − 2 × 50 = 275 wide, one
        // step of 275 + 20 = 295 apart.
        Assert.Equal(new nfloat[] { 50, 345, 640 }, PageXs);
        Assert.Equal(275, ScrollView.Subviews[2].Frame.Width);
        Assert.Equal(640 + 275 + 50, ScrollView.ContentSize.Width);
    }

    [Fact]
    public void PageIndexScrollsToThePageAndTurnsItsNeighbours()
    {
        AddPages(4);
        pages.TransformAngle = 90;
        pages.PageIndex = 2;
        // Setting the same index twice must report only one PageChange.
        pages.PageIndex = 2;

        Assert.Equal(new[] { 2 }, pageChanges);
        // The offset is 2 × 324 = 648. With TransformAngle 90, the neighbours turn opposite ways:
        // −sin 90° = −1 for the left page, +1 for the right page, and 0 for the page shown.
        Assert.Equal(2 * 324, ScrollView.ContentOffset.X);
        // A turn about the y axis by a puts -sin(a) in M13.
        Assert.Equal(-1f, ScrollView.Subviews[1].Layer.Transform.Matrix.M13, 3);
        Assert.Equal(0f, ScrollView.Subviews[2].Layer.Transform.Matrix.M13, 3);
        Assert.Equal(1f, ScrollView.Subviews[3].Layer.Transform.Matrix.M13, 3);
    }

    [Fact]
    public void PageIndexOutOfRangeIsIgnored()
    {
        AddPages(3);
        pages.PageIndex = 1;
        // 3 and −1 lie outside 0..2 for three pages, so both are ignored and only the 1 is
        // reported.
        pages.PageIndex = 3;
        pages.PageIndex = -1;

        Assert.Equal(1, pages.PageIndex);
        Assert.Equal(new[] { 1 }, pageChanges);
    }

    [Fact]
    public void PageIndexBeforeThePagerHasAParentOnlyKeepsTheIndex()
    {
        // Without a parent, the index is stored, but nothing scrolls and no PageChange is raised.
        AddPages(3, addToParent: false);
        pages.PageIndex = 2;

        Assert.Equal(2, pages.PageIndex);
        Assert.Equal(0, ScrollView.ContentOffset.X);
        Assert.Empty(pageChanges);
    }

    [Fact]
    public void SwipeSetsPageIndexFromContentOffset()
    {
        AddPages(4);
        ScrollView.ContentOffset = new CGPoint(600, 0);
        // A drag ending with decelerate true leaves the page alone. The page is picked when
        // deceleration starts, and 600 / 324 ≈ 1.85 gives page 2.
        ScrollView.OnDraggingEnded(true);
        Assert.Equal(0, pages.PageIndex);

        ScrollView.OnDecelerationStarted();
        Assert.Equal(2, pages.PageIndex);

        ScrollView.ContentOffset = new CGPoint(1000, 0);
        // With decelerate false, the page is picked at once: 1000 / 324 ≈ 3.09 gives page 3, and
        // the offset snaps to 972.
        ScrollView.OnDraggingEnded(false);
        Assert.Equal(3, pages.PageIndex);
        Assert.Equal(3 * 324, ScrollView.ContentOffset.X);
        Assert.Equal(new[] { 2, 3 }, pageChanges);
    }

    [Fact]
    public void RemovingPagesLaysOutTheRestAndKeepsPageIndexInRange()
    {
        AddPages(4);
        pages.PageIndex = 3;
        // Removing the shown last page moves PageIndex to the new last page, 2, and scrolls to
        // 648.
        pages.RemoveAt(3);
        Assert.Equal(2, pages.PageIndex);
        Assert.Equal(2 * 324, ScrollView.ContentOffset.X);

        // Removing page 0 shifts the shown page down to index 1 and lays the other two out again
        // from 34, for a width of 358 + 307 + 34 = 699.
        pages.Remove(pages.viewList[0]);
        Assert.Equal(1, pages.PageIndex);
        Assert.Equal(new nfloat[] { 34, 358 }, PageXs);
        Assert.Equal(358 + 307 + 34, ScrollView.ContentSize.Width);

        pages.RemoveAll();
        Assert.Equal(0, pages.ChildrenCount);
        Assert.Empty(ScrollView.Subviews);
    }

    [Fact]
    public void RemoveAtAnIndexThatIsNotThereDoesNothing()
    {
        AddPages(2);
        // Index 2 of two pages and −1 are both out of range, and the pager must keep both pages.
        pages.RemoveAt(2);
        pages.RemoveAt(-1);

        Assert.Equal(2, pages.ChildrenCount);
        Assert.Equal(2, ScrollView.Subviews.Length);
    }

    [Fact]
    public void TouchesOnTheScrollViewReachTouchEvent()
    {
        AddPages(1);
        var touches = new List<(EventActions, CGPoint)>();
        pages.TouchAction = (sender, action, point) => touches.Add((action, point));
        NSSet At(int x) => new NSSet(new UITouch(new CGPoint(x, 5)));

        // Began, Moved, Ended and Cancelled must reach TouchAction as Down, Move, Up and Cancel,
        // each with its own point.
        ScrollView.TouchesBegan(At(1), new UIEvent());
        ScrollView.TouchesMoved(At(2), new UIEvent());
        ScrollView.TouchesEnded(At(3), new UIEvent());
        ScrollView.TouchesCancelled(At(4), new UIEvent());
        // ScrollEnabled set on the pager must be passed on to the scroll view.
        pages.ScrollEnabled = false;

        Assert.Equal(new[]
        {
            (EventActions.Down, new CGPoint(1, 5)),
            (EventActions.Move, new CGPoint(2, 5)),
            (EventActions.Up, new CGPoint(3, 5)),
            (EventActions.Cancel, new CGPoint(4, 5)),
        }, touches);
        Assert.False(ScrollView.ScrollEnabled);
    }
}

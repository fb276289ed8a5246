// Stand-in of Xamarin.iOS's CoreGraphics: the geometry the controls compute with.
namespace CoreGraphics
{
    public record struct CGPoint(nfloat X, nfloat Y);

    public record struct CGSize(nfloat Width, nfloat Height);

    public record struct CGRect(nfloat X, nfloat Y, nfloat Width, nfloat Height)
    {
        public CGSize Size => new CGSize(Width, Height);

        public nfloat Right => X + Width;
    }
}

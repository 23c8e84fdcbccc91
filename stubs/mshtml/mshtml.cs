// Stand-in for the IE DOM interop assembly (mshtml), which exists only with Internet Explorer on
// Windows. It declares the three interfaces the program names, with the members it calls, so the
// program builds; here no DOM object implements them.
namespace mshtml
{
    public interface IHTMLScriptElement
    {
        string text { set; }
    }

    public interface IHTMLStyleSheet
    {
        string cssText { set; }
    }

    public interface IHTMLDocument2
    {
        IHTMLStyleSheet createStyleSheet(string bstrHref, int lIndex);
    }
}

// Stand-in for the Windows COM interop assemblies mshtml and SHDocVw, which this machine can't have:
// only the two types the form names, compiled into the build.
namespace mshtml
{
    public interface IHTMLScriptElement
    {
        string text { get; set; }
    }
}

namespace SHDocVw
{
    public interface WebBrowser
    {
    }
}

// Stand-in for the browser engine of Mono's WinForms WebBrowser, which has none on Debian (Mono loads it as
// "mono-webkit" from the exe's folder when MONO_BROWSER_ENGINE=webkit). It renders nothing and runs no script:
// it GETs and POSTs pages with cookies and redirects, parses them with HtmlAgilityPack and gives their DOM as
// Internet Explorer shows it to a form. Members that nothing calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation, IWindow
    {
        internal static System.Exception NotSupported => new NotSupportedException();
        private readonly CookieContainer _cookies = new CookieContainer();
        private readonly List<string> _history = new List<string>();
        private System.Windows.Forms.Control _control;
        private int _loads;
        internal string Url;

        static WebBrowser()
        {
            HtmlNode.ElementsFlags.Remove("form");
        }

        #region Loading

        public void Go(string url)
        {
            Request(url, null);
        }

        public bool Back()
        {
            if (_history.Count < 2)
            {
                return false;
            }
            _history.RemoveAt(_history.Count - 1);
            string previous = _history.Last();
            _history.RemoveAt(_history.Count - 1);
            Request(previous, null);
            return true;
        }

        public void Stop()
        {
            _loads++;
        }

        /// <summary>
        /// Loads on the UI thread once the caller has returned; a later load or Stop cancels it.
        /// </summary>
        private void Request(string url, string postData)
        {
            int load = ++_loads;
            _control.BeginInvoke(new Action(() =>
            {
                if (load == _loads)
                {
                    Fetch(url, postData);
                }
            }));
        }

        private void Fetch(string url, string postData)
        {
            LoadStarted?.Invoke(this, new LoadStartedEventArgs(url, ""));
            WebResponse response;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.CookieContainer = _cookies;
                if (postData != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(postData);
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.GetRequestStream().Write(body, 0, body.Length);
                }
                response = request.GetResponse();
            }
            catch (WebException e)
            {
                response = e.Response; // none where the host is not reached: an empty page, as IE shows its error page
            }
            HtmlDocument page = new HtmlDocument();
            using (response)
            {
                if (response != null)
                {
                    url = response.ResponseUri.ToString();
                    page.Load(response.GetResponseStream());
                }
            }
            _history.Add(Url = url);
            Document = new Node(this, page.DocumentNode, null);
            LoadCommited?.Invoke(this, new LoadCommitedEventArgs(url));
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url));
        }

        /// <summary>
        /// A submit button submits its form with the fields' current values and its own name and value.
        /// </summary>
        internal void Click(HtmlNode button)
        {
            HtmlNode form = button.Ancestors("form").FirstOrDefault();
            if (form == null || Type(button) != "submit")
            {
                return;
            }
            string[] notSent = { "submit", "button", "image", "reset", "file" };
            string data = string.Join("&", form.Descendants()
                .Where(n => Attribute(n, "name") != "" && !n.Attributes.Contains("disabled") && (n == button || n.Name == "textarea" || n.Name == "select"
                    || n.Name == "input" && !notSent.Contains(Type(n)) && (Type(n) != "checkbox" && Type(n) != "radio" || n.Attributes.Contains("checked"))))
                .Select(n => Uri.EscapeDataString(Attribute(n, "name")) + "=" + Uri.EscapeDataString(Value(n))));
            string action = new Uri(new Uri(Url), Attribute(form, "action")).ToString();
            bool post = Attribute(form, "method").ToLower() == "post";
            Request(post ? action : action.Split('?')[0] + "?" + data, post ? data : null);
        }

        private static string Type(HtmlNode node)
        {
            string type = Attribute(node, "type").ToLower();
            return type != "" ? type : node.Name == "button" ? "submit" : "text";
        }

        internal static string Attribute(HtmlNode node, string name)
        {
            return node.Attributes[name]?.DeEntitizeValue ?? "";
        }

        /// <summary>
        /// A field's current value: what SetAttribute("value", …) set, else a textarea's or option's text, or a select's chosen option.
        /// </summary>
        internal static string Value(HtmlNode node)
        {
            HtmlNode option = node.Descendants("option").OrderBy(o => !o.Attributes.Contains("selected")).FirstOrDefault();
            return node.Attributes.Contains("value") || node.Name == "input" ? Attribute(node, "value")
                : node.Name == "textarea" || node.Name == "option" ? HtmlEntity.DeEntitize(node.InnerText)
                : option == null ? "" : Value(option);
        }

        #endregion Loading

        #region Engine, navigation and window

        public IDocument Document { get; private set; }
        public INavigation Navigation => this;
        public IWindow Window => this;
        public bool Initialized => true;
        public void Activate() { }
        public void Deactivate() { }
        public void Resize(int width, int height) { }
        public void FocusOut() { }
        public void Shutdown() { Stop(); }
        // Mono's Control.Refresh, meant as a repaint, lands here each time the control is shown or hidden: nothing to draw
        public void Reload(ReloadOption option) { }

        bool IWebBrowser.Load(IntPtr handle, int width, int height)
        {
            _control = System.Windows.Forms.Control.FromHandle(handle);
            return true;
        }

        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
        public event LoadStartedEventHandler LoadStarted;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event Mono.WebBrowser.ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;
        public event EventHandler Focus, Error, Load, OnBlur, OnFocus, Scroll, Unload;
        public void ExecuteScript(string script) => throw NotSupported;
        public void FocusIn(FocusOption focus) => throw NotSupported;
        public void Render(byte[] data) => throw NotSupported;
        public void Render(string html) => throw NotSupported;
        public void Render(string html, string uri, string contentType) => throw NotSupported;
        public bool Offline { get => throw NotSupported; set => throw NotSupported; }
        public bool Forward() => throw NotSupported;
        public void Go(int index) => throw NotSupported;
        public void Go(int index, bool relative) => throw NotSupported;
        public void Go(string url, LoadFlags flags) => throw NotSupported;
        public void Home() => throw NotSupported;
        public void Reload() => throw NotSupported;
        public bool CanGoBack => throw NotSupported;
        public bool CanGoForward => throw NotSupported;
        public int HistoryCount => throw NotSupported;
        public void AttachEventHandler(string eventName, EventHandler handler) => throw NotSupported;
        public void DetachEventHandler(string eventName, EventHandler handler) => throw NotSupported;
        void IWindow.Focus() => throw NotSupported;
        public void Open(string url) => throw NotSupported;
        public void ScrollTo(int x, int y) => throw NotSupported;
        public IWindowCollection Frames => throw NotSupported;
        public IHistory History => throw NotSupported;
        public string Name { get => throw NotSupported; set => throw NotSupported; }
        public IWindow Parent => throw NotSupported;
        public string StatusText => throw NotSupported;
        public IWindow Top => throw NotSupported;

        #endregion Engine, navigation and window
    }

    /// <summary>
    /// A page or one of its elements; the page that an element gives as its Owner runs scripts on that element.
    /// </summary>
    internal class Node : IDocument, IElement
    {
        private static System.Exception NotSupported => WebBrowser.NotSupported;
        private readonly WebBrowser _browser;
        private readonly HtmlNode _node;
        private readonly HtmlNode _target;

        public Node(WebBrowser browser, HtmlNode node, HtmlNode target)
        {
            _browser = browser;
            _node = node;
            _target = target;
        }

        private IElement Wrap(HtmlNode node)
        {
            return node == null ? null : new Node(_browser, node, null);
        }

        private static string Name(string name)
        {
            return name == "className" ? "class" : name;
        }

        #region Members the form reaches

        public IElement GetElementById(string id) => Wrap(_node.OwnerDocument.GetElementbyId(id));
        public IElementCollection GetElementsByTagName(string name) => new Elements(_node.Descendants(name.ToLower()).Select(Wrap));
        public IElementCollection All => new Elements(_node.Descendants().Where(n => n.NodeType == HtmlNodeType.Element).Select(Wrap));
        public IElement DocumentElement => Wrap(_node.OwnerDocument.DocumentNode);
        public IDocument Owner => new Node(_browser, _node.OwnerDocument.DocumentNode, _node);
        public string Url => _browser.Url;
        public string GetAttribute(string name) => name == "value" ? WebBrowser.Value(_node) : WebBrowser.Attribute(_node, Name(name));
        public void SetAttribute(string name, string value) => _node.SetAttributeValue(Name(name), HtmlEntity.Entitize(value, true, true));
        public string Style { get => GetAttribute("style"); set => SetAttribute("style", value); }
        public string InnerText { get => HtmlEntity.DeEntitize(_node.InnerText); set => _node.InnerHtml = HtmlEntity.Entitize(value, true, true); }

        public string InvokeScript(string script)
        {
            if (script != "eval ('click()');")
            {
                throw NotSupported;
            }
            _browser.Click(_target);
            return null;
        }

        #endregion Members the form reaches

        #region Members nothing calls

        public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnBlur, OnFocus;
        public event EventHandler LoadStopped;
        public INode AppendChild(INode child) => throw NotSupported;
        public IElement AppendChild(IElement child) => throw NotSupported;
        public void AttachEventHandler(string eventName, Delegate handler) => throw NotSupported;
        public void AttachEventHandler(string eventName, EventHandler handler) => throw NotSupported;
        public void DetachEventHandler(string eventName, Delegate handler) => throw NotSupported;
        public void DetachEventHandler(string eventName, EventHandler handler) => throw NotSupported;
        public void FireEvent(string eventName) => throw NotSupported;
        public INode InsertBefore(INode newChild, INode refChild) => throw NotSupported;
        public INode RemoveChild(INode child) => throw NotSupported;
        public INode ReplaceChild(INode newChild, INode oldChild) => throw NotSupported;
        public IntPtr AccessibleObject => throw NotSupported;
        public IAttributeCollection Attributes => throw NotSupported;
        public INodeList ChildNodes => throw NotSupported;
        public INode FirstChild => throw NotSupported;
        public INode LastChild => throw NotSupported;
        public string LocalName => throw NotSupported;
        public INode Next => throw NotSupported;
        public INode Parent => throw NotSupported;
        public INode Previous => throw NotSupported;
        public NodeType Type => throw NotSupported;
        public string Value { get => throw NotSupported; set => throw NotSupported; }
        public void Blur() => throw NotSupported;
        public void Focus() => throw NotSupported;
        public bool HasAttribute(string name) => throw NotSupported;
        public void ScrollIntoView(bool alignWithTop) => throw NotSupported;
        public IElementCollection Children => throw NotSupported;
        public int ClientHeight => throw NotSupported;
        public int ClientWidth => throw NotSupported;
        public Stream ContentStream => throw NotSupported;
        public bool Disabled { get => throw NotSupported; set => throw NotSupported; }
        public string InnerHTML { get => throw NotSupported; set => throw NotSupported; }
        public int OffsetHeight => throw NotSupported;
        public int OffsetLeft => throw NotSupported;
        public IElement OffsetParent => throw NotSupported;
        public int OffsetTop => throw NotSupported;
        public int OffsetWidth => throw NotSupported;
        public string OuterHTML { get => throw NotSupported; set => throw NotSupported; }
        public string OuterText { get => throw NotSupported; set => throw NotSupported; }
        public int ScrollHeight => throw NotSupported;
        public int ScrollLeft { get => throw NotSupported; set => throw NotSupported; }
        public int ScrollTop { get => throw NotSupported; set => throw NotSupported; }
        public int ScrollWidth => throw NotSupported;
        public int TabIndex { get => throw NotSupported; set => throw NotSupported; }
        public string TagName => throw NotSupported;
        public IAttribute CreateAttribute(string name) => throw NotSupported;
        public IElement CreateElement(string tagName) => throw NotSupported;
        public IElement GetElement(int x, int y) => throw NotSupported;
        public void Write(string text) => throw NotSupported;
        public IElement Active => throw NotSupported;
        public string ActiveLinkColor { get => throw NotSupported; set => throw NotSupported; }
        public IElementCollection Anchors => throw NotSupported;
        public IElementCollection Applets => throw NotSupported;
        public string BackColor { get => throw NotSupported; set => throw NotSupported; }
        public string Background { get => throw NotSupported; set => throw NotSupported; }
        public IElement Body => throw NotSupported;
        public string Charset { get => throw NotSupported; set => throw NotSupported; }
        public string Cookie { get => throw NotSupported; set => throw NotSupported; }
        public IDocumentType DocType => throw NotSupported;
        public string Domain => throw NotSupported;
        public string ForeColor { get => throw NotSupported; set => throw NotSupported; }
        public IElementCollection Forms => throw NotSupported;
        public IElementCollection Images => throw NotSupported;
        public IDOMImplementation Implementation => throw NotSupported;
        public string LinkColor { get => throw NotSupported; set => throw NotSupported; }
        public IElementCollection Links => throw NotSupported;
        public IStylesheetList Stylesheets => throw NotSupported;
        public string Title { get => throw NotSupported; set => throw NotSupported; }
        public IWindow Window => throw NotSupported;
        public string VisitedLinkColor { get => throw NotSupported; set => throw NotSupported; }

        #endregion Members nothing calls
    }

    internal class Elements : ArrayList, IElementCollection
    {
        public Elements(IEnumerable<IElement> elements) : base(elements.ToList())
        {
        }

        IElement IElementCollection.this[int index] { get => (IElement)this[index]; set => this[index] = value; }
        INode INodeList.this[int index] { get => (INode)this[index]; set => this[index] = value; }
    }
}

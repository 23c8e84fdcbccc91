/*
 * Prepares book HTML pages for a browser view. GetHtmlAttributeValue pulls one property out of an
 * inline style. InjectFitPageScript adds a script that zooms a single page to the window.
 * CombineHtml merges two pages into one side-by-side spread, using the same zoom script and the
 * style parser to size it. Both page methods parse with HtmlAgilityPack and expect a top-level
 * html element with a head, and for CombineHtml a body as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using HtmlAgilityPack;

namespace IxveTec.Utils
{
    public class ContentPageBuilder
    {
        public ContentPageBuilder()
        {
        }

        /// <summary>
        /// Returns the trimmed text between "name:" and the next semicolon, or "" when the property
        /// is absent; a missing trailing semicolon is added first. For "max-width: 5px; width:
        /// 300px" with "width", the first match is skipped and "300px" is returned. A space before
        /// the colon is never matched.
        /// </summary>
        public static string GetHtmlAttributeValue(string attrText, string valName)
        {
            attrText = attrText.Trim().EndsWith(";") ? attrText : attrText + ";";
            // Only a whole property name counts, so asking for "width" skips "max-width:".
            int indexOfWidth = attrText.IndexOf(valName + ":");
            while (indexOfWidth > 0 && attrText[indexOfWidth - 1] != ';' && !char.IsWhiteSpace(attrText[indexOfWidth - 1]))
                indexOfWidth = attrText.IndexOf(valName + ":", indexOfWidth + 1);
            int indexOfEndWidth = indexOfWidth != -1 ? attrText.IndexOf(";", indexOfWidth) : -1;
            return indexOfWidth != -1 ? attrText.Substring((indexOfWidth + valName.Length + 1), indexOfEndWidth - (indexOfWidth + valName.Length + 1)).Trim() : "";
        }

        /// <summary>
        /// zoomContentPage treats any size without "px" as absent, so percentages and empty strings
        /// are ignored. It subtracts 50 from the window's outer size, then scales by height on a
        /// wider-than-tall window or when only height is known. Otherwise it scales by width on a
        /// taller window or when only width is known. A square window with both sizes keeps zoom 1.
        /// With height "800px" in a 1400x950 window, zoom is (950-50)/800 = 1.125.
        /// </summary>
        static string ZoomContentPageScript = @"
            function appendHtml(element, html) {
                        var div = document.createElement('div');
                        div.innerHTML = html;
                        while (div.children.length > 0) {
                            element.appendChild(div.children[0]);
                        }
                    }
            function zoomContentPage(sourceContentWidth, sourceContentHeight){
                try {
                    sourceContentWidth = sourceContentWidth != null && sourceContentWidth.indexOf('px') == -1 ? null : sourceContentWidth;
                    sourceContentHeight = sourceContentHeight != null && sourceContentHeight.indexOf('px') == -1 ? null : sourceContentHeight;
                    var heightValue = sourceContentHeight != null ? sourceContentHeight.replace('px', '') : null;
                    var widthValue = sourceContentWidth != null ? sourceContentWidth.replace('px', ''): null;
                    var zoom = 1;
                    var windowPadding = 50;
                    var windowHeight = window.outerHeight-windowPadding;
                    var windowWidth =  window.outerWidth-windowPadding;
                    if((windowWidth > windowHeight && heightValue != null) || widthValue == null && heightValue != null){
                        zoom = windowHeight / parseInt(heightValue);
                    } else
                    if((windowHeight > windowWidth && widthValue != null) || heightValue == null && widthValue != null){
                        zoom = windowWidth / parseInt(widthValue);
                    }
                    appendHtml(document.head,'<style>body { overflow: auto !important; zoom: '+zoom+'; }</style>');
                }
                catch(e){
                    console.log(e.message);
                }
            }
            ";

        /// <summary>
        /// Inject peace of javascript to adjust container zoom depending on contentWidth and contentHeight html element parameters
        /// </summary>
        /// <param name="html"></param>
        /// <param name="heightText">Null or "100%" is appropriate value to do not scale page by height</param>
        /// <param name="widthText">Null or "100%" is appropriate value to do not scale page by width</param>
        /// <returns></returns>
        public static string InjectFitPageScript(string html, string heightText, string widthText)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);
            // Arguments go in width, height order to match zoomContentPage. JavaScriptStringEncode
            // stops quotes in the values from breaking the single-quoted literals.
            var script = new HtmlNode(HtmlNodeType.Element, doc, 0)
            {
                Name = "script",
                InnerHtml = $@"{ZoomContentPageScript} zoomContentPage('{HttpUtility.JavaScriptStringEncode(widthText)}','{HttpUtility.JavaScriptStringEncode(heightText)}');"
            }; 
            // Needs html as a top-level node with a head child; otherwise the lookup yields null
            // and this call throws.
            doc.DocumentNode.ChildNodes[@"html"].ChildNodes[@"head"].AppendChild(script);
            var writer = new System.IO.StringWriter();
            doc.Save(writer);
            return writer.ToString();
        }

        /// <summary>
        /// Treats head nodes as equal when their outer HTML matches after trimming and
        /// lower-casing. For example, &lt;LINK href="a.css"&gt; and &lt;link href="a.css"&gt;
        /// collapse into one. The hash uses the same normalised text so it agrees with Equals.
        /// </summary>
        class NodeComparer : IEqualityComparer<HtmlNode>
        {
            public bool Equals(HtmlNode x, HtmlNode y)
            {
                return x.OuterHtml.Trim().ToLower() == y.OuterHtml.Trim().ToLower();
            }

            public int GetHashCode(HtmlNode obj)
            {
                return obj.OuterHtml.Trim().ToLower().GetHashCode();
            }
        }

        /// <summary>
        /// Builds a fresh document with the merged head and a body holding two half-width absolute
        /// wrappers, lPage and rPage. Each wrapper holds a copy of one source body's inner HTML.
        /// Widths come from each body's style, and a single height drives the zoom script.
        /// </summary>
        public static string CombineHtml(string html1, string html2)
        {
            HtmlAgilityPack.HtmlDocument doc1 = new HtmlAgilityPack.HtmlDocument();
            HtmlAgilityPack.HtmlDocument doc2 = new HtmlAgilityPack.HtmlDocument();
            HtmlAgilityPack.HtmlDocument newDoc = new HtmlAgilityPack.HtmlDocument();
            doc1.LoadHtml(html1);
            doc2.LoadHtml(html2);
            // Text nodes (whitespace) are dropped from the heads. Only the head's own children are
            // taken, so a nested node comes along inside its parent alone.
            var doc1heads = doc1.DocumentNode.ChildNodes[@"html"].ChildNodes[@"head"].ChildNodes.Where(x =>x.Name != "#text");
            var doc2heads = doc2.DocumentNode.ChildNodes[@"html"].ChildNodes[@"head"].ChildNodes.Where(x => x.Name != "#text");
            var doc1BodyNode = doc1.DocumentNode.ChildNodes[@"html"].ChildNodes[@"body"];
            var doc2BodyNode = doc2.DocumentNode.ChildNodes[@"html"].ChildNodes[@"body"];
            string doc1Width = "100%", doc2Width = "100%", doc1Height = "100%", doc2Height = "100%";
            // A body without a style attribute keeps the defaults.
            try
            {
                // A style that lacks width or height sets that value to "". Any exception here
                // keeps the values assigned so far.
                if(doc1BodyNode.Attributes != null && doc1BodyNode.Attributes["style"] != null)
                {
                    doc1Width = GetHtmlAttributeValue(doc1BodyNode.Attributes["style"].Value, "width");

                    doc1Height = GetHtmlAttributeValue(doc1BodyNode.Attributes["style"].Value, "height");
                  
                }
                if (doc2BodyNode.Attributes != null && doc2BodyNode.Attributes["style"] != null)
                {
                    doc2Width = GetHtmlAttributeValue(doc2BodyNode.Attributes["style"].Value, "width");

                    doc2Height = GetHtmlAttributeValue(doc2BodyNode.Attributes["style"].Value, "height");
                }
            }
            catch
            {

            }
            // Height comes from the first page unless that value is a percentage or empty, in
            // which case the second page's is used; a percentage left over becomes "". So "100%"
            // with "900px" gives "900px", and "100%" with "80%" gives "".
            string height = doc1Height.EndsWith("%") || doc1Height.Length == 0 ? doc2Height : doc1Height;
            height = height.EndsWith("%") ? "" : height;
            // Union puts first-page nodes first, then second-page nodes not already present, and
            // also drops duplicates within one head.
            var combinedHeads = doc1heads.Union(doc2heads, new NodeComparer()).ToList();
            var newHtml = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "html" };
            var newHead = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "head" };
            var newBody = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "body" };
            var newLeftContentWrapperNode = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "div" };
            var newRightContentWrapperNode = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "div" };
            var newLeftContentNode = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "div", InnerHtml = doc1BodyNode.InnerHtml };
            var newRightContentNode = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "div", InnerHtml = doc2BodyNode.InnerHtml };
            // Width is passed as JavaScript null, so the spread zooms by height only, or not at
            // all when height is empty.
            var pageScaler = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "script", InnerHtml = $"{ZoomContentPageScript} zoomContentPage(null, '{HttpUtility.JavaScriptStringEncode(height)}');" };

            // The style the zoom script injects sets overflow auto with !important, which outranks
            // this rule whenever that script runs without error.
            var hideScrollStyle = new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "style", InnerHtml = $"body {{overflow: hidden; }}" };

            newLeftContentWrapperNode.SetAttributeValue("style", "width: 50%;height:100%;position: absolute;right: 50%;");
            newLeftContentWrapperNode.SetAttributeValue("id", "lPage");
            newRightContentWrapperNode.SetAttributeValue("style", "width: 50%;height:100%;position: absolute;left: 50%;");
            newRightContentWrapperNode.SetAttributeValue("id", "rPage");
            // Each inner page floats toward the middle, the left one right and the right one left,
            // so the two meet at the centre line.
            newLeftContentNode.SetAttributeValue("style", $"position: relative;width: {doc1Width};height: 100%;float: right;");
            newRightContentNode.SetAttributeValue("style", $"position: relative;width: {doc2Width};height: 100%;float: left;");

            newHtml.AppendChild(newHead);
            newHtml.AppendChild(newBody);

            newBody.AppendChild(newLeftContentWrapperNode);
            newBody.AppendChild(newRightContentWrapperNode);

            newLeftContentWrapperNode.AppendChild(newLeftContentNode);
            newRightContentWrapperNode.AppendChild(newRightContentNode);

            combinedHeads.ForEach(x =>
            {
                newHead.AppendChild(x);
            });

            newHead.AppendChild(pageScaler);
            newHead.AppendChild(hideScrollStyle);
            // Appended before html, so it comes first in the saved output.
            newDoc.DocumentNode.AppendChild(new HtmlNode(HtmlNodeType.Element, newDoc, 0) { Name = "!DOCTYPE HTML" });
            newDoc.DocumentNode.AppendChild(newHtml);
            var writer = new System.IO.StringWriter();
            newDoc.Save(writer);
            return writer.ToString();
        }
    }
}

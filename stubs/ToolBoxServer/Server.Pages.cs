// Stand-in for the ToolBox server (see Program.cs): the web site's pages that the client opens in the browser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        /// <summary>The site's sections that the client links to (help, docs, ...); each answers a plain page with its title, at its address and below it.</summary>
        private static readonly string[] SiteSections = { "help", "docs", "news", "account", "forum", "downloads", "support", "notice", "recharge", "tag", "version.html", "guide", "register" };

        /// <summary>/tool/&lt;id&gt;.html: the tool's name, author and summary; /tool/&lt;category&gt;/: the category's tools ("all": every tool); /works/&lt;id&gt;: the work's title and cover; /: the home page, linking the sections; a section's: its title. Null for no such tool or section.</summary>
        private string SitePage(string path)
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && parts[0] == "tool" && parts[1].EndsWith(".html"))
            {
                ToolRecord tool = State.tools.FirstOrDefault(t => t.ID.ToString() == parts[1].Replace(".html", string.Empty));
                return tool == null ? null : Page(tool.Name, "<p>" + WebUtility.HtmlEncode(tool.Author) + "</p><p>" + WebUtility.HtmlEncode(tool.Summary) + "</p>");
            }
            if (parts.Length == 2 && parts[0] == "tool")
            {
                IEnumerable<ToolRecord> tools = State.tools.Where(t => parts[1] == "all" || string.Equals(t.Category, parts[1], StringComparison.OrdinalIgnoreCase));
                return Page(parts[1], "<ul>" + string.Concat(tools.Select(t => "<li><a href=\"/tool/" + t.ID + ".html\">" + WebUtility.HtmlEncode(t.Name) + "</a></li>")) + "</ul>");
            }
            if (parts.Length == 2 && parts[0] == "works")
            {
                WorkRecord work = State.works.FirstOrDefault(w => w.ID.ToString() == parts[1]);
                return work == null ? null : Page(work.Title, "<img src=\"/images/works/" + work.ID + ".jpg\" alt=\"\">");
            }
            if (parts.Length == 0)
            {
                return Page("ToolBox", "<ul>" + string.Concat(SiteSections.Select(s => "<li><a href=\"/" + s + "\">" + s + "</a></li>")) + "</ul>");
            }
            return SiteSections.Contains(parts[0], StringComparer.OrdinalIgnoreCase) ? Page(string.Join(" / ", parts), string.Empty) : null;
        }

        private static string Page(string title, string body)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title></head><body><h1>" + WebUtility.HtmlEncode(title) + "</h1>" + body + "</body></html>";
        }
    }
}

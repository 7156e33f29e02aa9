/*
 * Tests that PseudoMP3 renders a Flash player as matching OBJECT and EMBED markup, by adding it to
 * a bare Page and running a full page request into a StringWriter. Each test builds its own
 * HttpContext through Request. One test replays the rendered movie URL against WebResource.axd,
 * and another renders under a design-mode site.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Handlers;
using System.Web.UI;
using QuadaRix;
using Xunit;

public class PseudoMP3Tests
{
	/// <summary>
	/// The request path sits under /music/ and the response writes into the given writer; query is
	/// passed without a leading question mark.
	/// </summary>
	static HttpContext Request(string file, string query, TextWriter writer)
	{
		return new HttpContext(new HttpRequest(file, "http://localhost/music/" + file, query), new HttpResponse(writer));
	}

	static string Render(PseudoMP3 control)
	{
		var page = new Page();
		page.Controls.Add(control);
		var writer = new StringWriter();
		var context = Request("Default.aspx", "", writer);
		page.ProcessRequest(context);
		// Flushing moves the buffered response into the writer before it is read.
		context.Response.Flush();
		return writer.ToString();
	}

	static int Count(string html, string text)
	{
		return Regex.Matches(html, Regex.Escape(text)).Count;
	}

	[Fact]
	public void PageWritesObjectAndEmbedWithOneQuery()
	{
		string html = Render(new PseudoMP3 { Src = "song.mp3", Loop = true, AutoStart = true, Stream = false });
		// The trailing quote makes the match end exactly after the streaming value, so no extra
		// parameters can follow.
		string query = new Page().ClientScript.GetWebResourceUrl(typeof(PseudoMP3), "QuadaRix.player.swf") + "?v=5&clip=song.mp3&loop=True&autostart=True&streaming=False\"";
		Assert.Contains("<PARAM NAME=\"movie\" VALUE=\"" + query, html);
		Assert.Contains("<EMBED src=\"" + query, html);
		// Two matches, because the OBJECT and EMBED tags each carry the size.
		Assert.Equal(2, Count(html, "WIDTH=\"182\" HEIGHT=\"55\""));
	}

	[Fact]
	public void SizeFallsBackToDefaultAndConsoleOffIsOnePixel()
	{
		// Zero and negative sizes both fall back to the 182 by 55 default in both tags.
		foreach (int size in new[] { 0, -1 })
			Assert.Equal(2, Count(Render(new PseudoMP3 { Width = size, Height = size }), "WIDTH=\"182\" HEIGHT=\"55\""));
		string hidden = Render(new PseudoMP3 { Src = "song.mp3", Width = 300, Height = 100, Console = false });
		Assert.Equal(2, Count(hidden, "WIDTH=\"1\" HEIGHT=\"1\""));
		Assert.Equal(2, Count(hidden, "clip=song.mp3&"));
	}

	[Fact]
	public void MovieUrlInMarkupIsServed()
	{
		string query = Regex.Match(Render(new PseudoMP3()), "<EMBED src=\"WebResource.axd\\?([^\"]*)\"").Groups[1].Value;
		// A Flash content type shows the captured URL resolves to the embedded player resource.
		HttpContext.Current = Request("WebResource.axd", query, new StringWriter());
		((IHttpHandler)new AssemblyResourceLoader()).ProcessRequest(HttpContext.Current);
		Assert.Equal("application/x-shockwave-flash", HttpContext.Current.Response.ContentType);
	}

	/// <summary>
	/// Reports design mode and offers no services, so the control takes its designer path.
	/// </summary>
	class DesignSite : ISite
	{
		public IComponent Component { get { return null; } }
		public IContainer Container { get { return null; } }
		public bool DesignMode { get { return true; } }
		public string Name { get; set; }
		public object GetService(Type serviceType) { return null; }
	}

	[Fact]
	public void DesignerGetsPlaceholderAndToolboxImage()
	{
		var writer = new StringWriter();
		new PseudoMP3 { Site = new DesignSite() }.RenderControl(new HtmlTextWriter(writer));
		// In design mode the control writes only its name as text.
		Assert.Equal("PseudoMP3", writer.ToString());
		var bitmap = (ToolboxBitmapAttribute)Attribute.GetCustomAttribute(typeof(PseudoMP3), typeof(ToolboxBitmapAttribute));
		Assert.NotNull(bitmap.GetImage(typeof(PseudoMP3)));
	}
}

/*
 * Renders an ASP.NET server control that plays an MP3 through a Flash player embedded as a
 * resource in this assembly. The properties only store values, and all the work happens in Render.
 * Render builds one OBJECT tag with a nested EMBED tag, and both point at the player URL with the
 * clip and the loop, autostart and streaming flags in its query string. Width and Height fall back
 * to 182 by 55 when unset or not positive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

[assembly: WebResource("QuadaRix.player.swf", "application/x-shockwave-flash")]

namespace QuadaRix
{
	[ToolboxBitmap(typeof(PseudoMP3))]
	[ToolboxData("<{0}:PseudoMP3 runat=server></{0}:PseudoMP3>")]
	public sealed class PseudoMP3:Control
	{        
        public const int DefaultWidth = 182;
        public const int DefaultHeight = 55;
		private string PathToFile = "";
		private string Domain = "";
		private string FlashFile = "";
		private string _Src = "";
		private bool _Loop = false;
		private bool _AutoStart = false;
		private bool _Console = true;
		private bool _Stream = false;
        private int _width;
        private int _height;
		
		
		[
		Bindable(false),
		Category("PseudoMP3 Attributes"),
		DefaultValue(""),
		Description("URL of mp3 file to play in control.")
		]
		public string Src
		{
			get
			{
				return(_Src);
			}
			set
			{
                _Src = value;
			}
		}

		[
		Bindable(false),
		Category("PseudoMP3 Attributes"),
		DefaultValue(false),
		Description("Specifies whether mp3 file should loop after finishing.")
		]
		public bool Loop
		{
			get
			{
				return(_Loop);
			}
			set
			{
                _Loop = value;
			}
		}


		[
		Bindable(false),
		Category("PseudoMP3 Attributes"),
		DefaultValue(false),
		Description("Specifies whether to automaticallly begin playback of mp3 file.")
		]
		public bool AutoStart
		{
			get
			{
				return(_AutoStart);
			}
			set
			{
				_AutoStart=value;
			}
		}


		[
		Bindable(false),
		Category("PseudoMP3 Attributes"),
		DefaultValue(true),
		Description("Specifies whether to display UI console.")
		]
		public bool Console
		{
			get
			{
				return(_Console);
			}
			set
			{
                _Console = value;
			}
		}

		[
		Bindable(false),
		Category("PseudoMP3 Attributes"),
		DefaultValue(false),
		Description("Specifies whether to display UI console.")
		]
		public bool Stream
		{
			get
			{
                return (_Stream);
			}
			set
			{
                _Stream = value;
			}
		}

	    [Category("Appearance")]
	    [Bindable(true)]
        [DefaultValue(DefaultWidth)]
        [Description("Width of control")]
	    public int Width
	    {
	        // Any value of zero or less gives the default, so an unset control, or Width = -5,
	        // renders 182 wide.
	        get
	        {
	            if (_width > 0)
	            {
	                return _width;
	            }
	            return DefaultWidth;
	        }
	        set { _width = value; }
	    }

	    [Category("Appearance")]
	    [Bindable(true)]
        [DefaultValue(DefaultHeight)]
        [Description("Height of control")]
	    public int Height
	    {
	        get
	        {
	            if (_height > 0)
	            {
	                return _height ;
	            }
	            return DefaultHeight;
	        }
	        set { _height = value; }
	    }

		protected override void Render(HtmlTextWriter output)
		{
			// In the designer, only a text placeholder is written, so no page or request is
			// touched.
			if(Site != null && Site.DesignMode)
			{
				output.Write("PseudoMP3");
				return;
			}

			this.Domain = this.Page.Request.Url.AbsoluteUri;
			int lastslashindex= this.Domain.LastIndexOf("/") +1;	
			this.Domain = this.Domain.Substring(0, lastslashindex);

		
			// Without the console, the player is shrunk to 1 by 1 so it stays loaded and can still
			// autostart. This overwrites any Width and Height set earlier on the control.
			if(this._Console == false)
			{
                this.Width = 1;
                this.Height = 1;
			}


			// Resolves to the handler URL for the swf registered by the assembly's WebResource
			// attribute.
			this.FlashFile = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "QuadaRix.player.swf");

			// Src is URL-encoded so its own characters cannot break the player's query string, for
			// example "a b&c.mp3" becomes "a+b%26c.mp3". The bools print as "True" or "False".
			string s =	"<OBJECT classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http:/" +  
						"/download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=5,0,0,0\" WIDTH=\"" + 
						this.Width + "\" HEIGHT=\"" + Height + "\" VIEWASTEXT>" + 
						"<PARAM NAME=\"movie\" VALUE=\"" + FlashFile + "?v=5&clip=" + 
						HttpUtility.UrlEncode(this._Src)  + "&loop=" + this._Loop + "&autostart=" + this._AutoStart + 
						"&streaming=" + this._Stream + "\" >";
			// The OBJECT loop parameter stays false, because looping of the clip is passed to the
			// player through the query string. The EMBED tag repeats the same URL and size for
			// browsers that ignore OBJECT.
			s +=	"<PARAM NAME=\"loop\" VALUE=\"false\" >" +
					"<PARAM NAME=\"menu\" VALUE=\"false\" >" + 
					"<param name=\"wmode\" value=\"transparent\">" +
					"<PARAM NAME=\"quality\" VALUE=\"high\" >" +
					"<EMBED src=\"" + FlashFile + "?v=5&clip=" + HttpUtility.UrlEncode(this._Src)  + "&loop=" + 
					this._Loop + "&autostart=" + this._AutoStart + "&streaming=" + this._Stream + 
					"\" loop=\"false\"" +
					" menu=\"true\" quality=\"high\" WIDTH=\"" + Width + "\" HEIGHT=\"" +Height + "\"" + 
					" TYPE=\"application/x-shockwave-flash\" PLUGINSPAGE=\"http:/" +
					"/www.macromedia.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash\"></EMBED></object> ";

			output.Write(s); 
		}
	}
}

<%@ Page Language="C#" %>
<%@ Register TagPrefix="qr" Namespace="QuadaRix" Assembly="PseudoMP3" %>
<html>
<body>
	<qr:PseudoMP3 runat="server" Src="song.mp3" Loop="true" AutoStart="true" />
	<qr:PseudoMP3 runat="server" Src="song.mp3" Console="false" Stream="true" />
</body>
</html>

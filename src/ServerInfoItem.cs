/// <summary>
/// Holds one notice entry's text and styling as raw strings filled by ServerInfoManager.ParseXML;
/// font sizes stay strings until the label classes convert them. ToString prints only a subset of
/// the fields, leaving out the date and title2 font settings.
/// </summary>
public class ServerInfoItem
{
    public string titleFont{get;set;}
    public string titleFontSize{get;set;}
    public string NoticeTitle{get;set;}
    public string title2Font;
    public string title2FontSize;
    public string title2Content;
    public string dateFont;
    public string dateFontSize;
    public string dateContent;
    public string noticeFont{get;set;}
    public string noticeFontSize{get;set;}
    public string NoticeText{get;set;}

    public override string ToString()
    {
        return "{title Font "+titleFont+"} ,{TITLEFONTSIZE"+titleFontSize+" },{NoticeTitle"+NoticeTitle+"},{title2 content = "+
            title2Content+"}, {NOTICEFONT="+noticeFont+"}, {NOTICEFONTSIZE"+noticeFontSize+"}, {NoticeText"+NoticeText;
    }
}

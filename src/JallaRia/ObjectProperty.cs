using System;

namespace JallaRia
{
    /// <summary>
    /// Definition for Annotation Object Property
    /// obj Property를 설정하는 object
    /// </summary>
    public class ObjectProperty
    {
        /// <summary>
        /// The color of borderline and text.
        /// obj borderline 색, text 색 변화시 set
        /// </summary>
        public Int32            Color;
        /// <summary>
        /// The fill color of object.
        /// object 채우기 색 변화시 set
        /// </summary>
        public Int32            FillColor;
        /// <summary>
        /// The line style. DashLine, SolidLine, XLine, UnderLine
        /// obj border, text 선 끝 상태 변화시 set
        /// </summary>
        public DramevanBorderStyle BorderStyle;
        /// <summary>
        /// The width of border.
        /// obj border, text 선 두께 변화시 set
        /// </summary>
        public float            BorderWidth;
        /// <summary>
        /// The opacity of annotation object. 0.0~1.0
        /// obj 투명도 조절시 set
        /// </summary>
        public float            Opacity;
        /// <summary>
        /// The line end shape of Arrow.
        /// obj type이 arrow 일 때 1조각 선 끛 상태 변화시 set
        /// </summary>
        public DramevanLineCapType LineCap1;
        /// <summary>
        /// The line end shape of Arrow.
        /// obj type이 arrow 일 때 2조각 선 상태 변화시 set
        /// </summary>
        public DramevanLineCapType LineCap2;
        /// <summary>
        /// This value only used with FREETEXT Annotation.
        /// obj type이 text 일 때 font 변화시 set
        /// </summary>
        public String FontName;
        /// <summary>
        /// The font style of FREETEXT Annotation with Bold, Italic, Strike, Underline.
        /// </summary>
        public Int32            FontStyle;
        /// <summary>
        /// The font size of FREETEXT Annotation.
        /// </summary>
        public Int32            FontSize;
        /// <summary>
        /// The font color of FREETEXT Annotation.
        /// </summary>
        public Int32            FontColor;
        /// <summary>
        /// The text content of FREETEXT Annotation.
        /// </summary>
        public String           Text;
        /// <summary>
        /// 기타 특성 플래그
        /// </summary>
        public Int32            ExStyle;

        /// <summary>
        /// Copies every field from the native property block. Both strings are rebuilt from
        /// null-terminated buffers, so they are never null after this call.
        /// </summary>
        public unsafe void FromUnmanagedObject(DramevanViewerSDK.DramevanObjectProperty* uop)
        {
            Color = uop->m_nColor;
            FillColor = uop->m_nFillColor;

            // Enum values are cast without checks, so native codes with no named member stay as
            // raw numbers.
            BorderStyle = (DramevanBorderStyle)uop->m_nBorderStyle;
            BorderWidth = uop->m_fBorderWidth;
            Opacity = uop->m_fOpacity;

            LineCap1 = (DramevanLineCapType)uop->m_nLineCap1;
            LineCap2 = (DramevanLineCapType)uop->m_nLineCap2;

            FontName = new String(Module1.GetString(&uop->m_szFontName));

            FontStyle = uop->m_nFontStyle;
            FontSize = uop->m_nFontSize;
            FontColor = uop->m_nFontColor;

            Text = new String(Module1.GetString(&uop->m_szText));

            ExStyle = uop->m_nExStyle;
        }

        /// <summary>
        /// FontName and Text are left null here, unlike after FromUnmanagedObject, so readers must
        /// handle null.
        /// </summary>
        public ObjectProperty()
        {
            // Defaults: Color 255, FillColor -1 and BorderWidth 20, with full opacity (1.0) and no
            // line caps.
            Color = 255;
            FillColor = -1;
            BorderStyle = DramevanBorderStyle.ABDS_SOLID;
            BorderWidth = 20f;
            Opacity = 1.0f;
            LineCap1 = DramevanLineCapType.ALCT_NONE;
            LineCap2 = DramevanLineCapType.ALCT_NONE;

            FontStyle = 0;
            FontSize = 12;
            FontColor = 0;

            ExStyle = 0;
        }
    }
}

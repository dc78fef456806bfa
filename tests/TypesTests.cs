/*
 * Covers two things: copying a native property block into its managed wrapper, and the example
 * form keeping a page view and a thumbnail strip on one document and in step.
 */
using System.Linq;
using System.Windows.Forms;
using DramevanViewerSDK;
using Xunit;

namespace JallaRia.Tests
{
	public class TypesTests : ControlTest
	{
		[Fact]
		public unsafe void FromUnmanagedObjectReadsEveryFieldOfANativeBlock()
		{
			DramevanObjectProperty block = new DramevanObjectProperty { m_nColor = 1, m_nFillColor = 2, m_nBorderStyle = 3, m_fBorderWidth = 4, m_fOpacity = 0.5f, m_nLineCap1 = 6, m_nLineCap2 = 7, m_nFontStyle = 8, m_nFontSize = 9, m_nFontColor = 10, m_nExStyle = 11 };
			ObjectProperty property = new ObjectProperty();
			// The strings stay pinned only inside this block, so the copy has to happen here,
			// while the pointers are still valid.
			fixed (char* font = "Courier")
			fixed (char* text = "Note")
			{
				block.m_szFontName.m_pszData = font;
				block.m_szText.m_pszData = text;
				property.FromUnmanagedObject(&block);
			}
			// Numeric fields 3, 6 and 7 are expected back as their enum members.
			Assert.Equal(new object[] { 1, 2, DramevanBorderStyle.ABDS_DASH2, 4f, 0.5f, DramevanLineCapType.ALCT_DIAMOND, DramevanLineCapType.ALCT_CIRCLE, "Courier", 8, 9, 10, "Note", 11 },
				new object[] { property.Color, property.FillColor, property.BorderStyle, property.BorderWidth, property.Opacity, property.LineCap1, property.LineCap2, property.FontName, property.FontStyle, property.FontSize, property.FontColor, property.Text, property.ExStyle });
		}

		[Fact]
		public void ExampleShowsADroppedPdfInBothControlsAndKeepsTheirPagesTogether()
		{
			using (Form form = Example.Program.CreateForm())
			{
				form.Show();
				Application.DoEvents();
				PDFPageViewCtrl view = form.Controls.OfType<PDFPageViewCtrl>().Single();
				PDFThumbnailCtrl strip = form.Controls.OfType<PDFThumbnailCtrl>().Single();
				Drop(strip, Pdf(3));
				Assert.Equal(3, view.PageCount);
				// Dropping on the strip should hand its document to the view too.
				Assert.Equal(strip.GetPDFDocumentHandle(), view.GetPDFDocumentHandle());

				Mouse(strip, "OnMouseDown", strip.Width / 2, 8 + 2 * 124 + 50);
				Assert.Equal(3, view.CurrentPageNumber);
				view.GotoPreviousPage();
				// Navigation works both ways: the strip drives the view, and the view drives the
				// strip.
				Assert.Equal(2, strip.CurrentPageNumber);

				Drop(view, Pdf(2));
				// A drop on the view should replace the strip's document and reset it to page 1.
				Assert.Equal(2, strip.PageCount);
				Assert.Equal(1, strip.CurrentPageNumber);
			}
		}
	}
}

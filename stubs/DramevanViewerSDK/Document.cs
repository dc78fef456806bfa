// Stand-in for the viewer SDK's PDF document (PDFCtrlDocument). A document is opened with
// PdfPig and kept as its pages (source page, size, rotation, text, objects) with one undo/redo
// history of its changes. Native code hands it on as a small handle number, never dereferenced.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JallaRia;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Actions;
using UglyToad.PdfPig.Exceptions;
using UglyToad.PdfPig.Tokens;

namespace DramevanViewerSDK
{
	internal struct PDFCtrlDocument
	{
	}

	// An annotation object as the SDK keeps it: a DramevanObject and, for a link, its action.
	internal class Obj : DramevanObject
	{
		private static readonly MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
		private static int s_lastId;

		public DramevanActionType Action;
		public string Data;

		public Obj(DramevanObjectType type, LogicalPoint from, LogicalPoint to)
		{
			Type = type;
			Id = "obj" + ++s_lastId;
			Coordinates.Add(from);
			Coordinates.Add(to);
		}

		public LogicalPoint From { get { return (LogicalPoint)Coordinates[0]; } }
		public LogicalPoint To { get { return (LogicalPoint)Coordinates[1]; } }

		public Obj Copy()
		{
			Obj o = (Obj)MemberwiseClone();
			o.Property = (ObjectProperty)s_clone.Invoke(Property, null);
			o.Coordinates = new ArrayList(Coordinates);
			return o;
		}

		// A copy with a new id on another page.
		public Obj CopyTo(int pageNo)
		{
			Obj o = new Obj(Type, new LogicalPoint(pageNo, From.X, From.Y), new LogicalPoint(pageNo, To.X, To.Y));
			o.Property = Copy().Property;
			o.Action = Action;
			o.Data = Data;
			return o;
		}
	}

	internal class Page
	{
		public int Source;
		public float Width;
		public float Height;
		public int Rotation;
		public string Text;
		public List<Obj> Objects = new List<Obj>();

		public Page Copy()
		{
			Page p = (Page)MemberwiseClone();
			p.Objects = Objects.ConvertAll(o => o.Copy());
			return p;
		}
	}

	internal class Document
	{
		private static readonly Dictionary<int, Document> s_documents = new Dictionary<int, Document>();
		public static List<Obj> ObjectClipboard = new List<Obj>();
		public static List<Page> PageClipboard = new List<Page>();

		public int Handle;
		public string Path;
		public List<Page> Pages = new List<Page>();
		public bool Modified;
		public bool UserPassword;
		public bool Encrypted;
		public uint Permission = 0xFFFFFFFF;
		public readonly List<Control> Views = new List<Control>();
		private readonly Stack<List<Page>> m_undo = new Stack<List<Page>>();
		private readonly Stack<List<Page>> m_redo = new Stack<List<Page>>();

		public static Document FromHandle(int handle)
		{
			Document d;
			s_documents.TryGetValue(handle, out d);
			return d;
		}

		// Opens a PDF file, asking for its password unless AGCS_HIDEPASSWORDDLG; shows why it
		// failed unless AGCS_HIDEERRDLG. Returns null when nothing opened.
		public static Document Open(string path, int style, IWin32Window owner)
		{
			string password = null;
			while (true)
			{
				try
				{
					using (PdfDocument pdf = PdfDocument.Open(path, password == null ? new ParsingOptions() : new ParsingOptions { Password = password }))
					{
						Document d = new Document { Path = path, UserPassword = password != null, Encrypted = pdf.IsEncrypted };
						IndirectReferenceToken encrypt = pdf.Structure.Trailer.EncryptionToken as IndirectReferenceToken;
						NumericToken p;
						if (encrypt != null && ((DictionaryToken)pdf.Structure.GetObject(encrypt.Data).Data).TryGet(NameToken.P, out p))
							d.Permission = (uint)p.Int;
						foreach (UglyToad.PdfPig.Content.Page page in pdf.GetPages())
							d.Pages.Add(Read(page));
						d.Handle = s_documents.Count + 1;
						s_documents[d.Handle] = d;
						return d;
					}
				}
				catch (PdfDocumentEncryptedException) when ((style & (int)DramevanCtrlStyle.AGCS_HIDEPASSWORDDLG) == 0 &&
					(password = DocView.Prompt(owner, "Password", true)) != null)
				{
				}
				catch (Exception e)
				{
					if ((style & (int)DramevanCtrlStyle.AGCS_HIDEERRDLG) == 0)
						MessageBox.Show(owner, e.Message, "Cannot open " + path, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
			}
		}

		private static Page Read(UglyToad.PdfPig.Content.Page page)
		{
			Page p = new Page { Source = page.Number, Width = (float)page.Width, Height = (float)page.Height, Rotation = page.Rotation.Value, Text = page.Text };
			foreach (UglyToad.PdfPig.Annotations.Annotation a in page.GetAnnotations())
			{
				GoToAction goTo = a.Action as GoToAction;
				UriAction uri = a.Action as UriAction;
				if (goTo == null && uri == null)
					continue;
				Obj o = new Obj(DramevanObjectType.OT_ANT_LINK,
					new LogicalPoint(page.Number, (int)a.Rectangle.Left, (int)(page.Height - a.Rectangle.Top)),
					new LogicalPoint(page.Number, (int)a.Rectangle.Right, (int)(page.Height - a.Rectangle.Bottom)));
				o.Action = goTo != null ? DramevanActionType.AGAT_GOTO : DramevanActionType.AGAT_URI;
				o.Data = goTo != null ? goTo.Destination.PageNumber.ToString() : uri.Uri;
				p.Objects.Add(o);
			}
			return p;
		}

		public bool CanUndo { get { return m_undo.Count > 0; } }
		public bool CanRedo { get { return m_redo.Count > 0; } }

		// Every change goes through here: it is recorded for Undo and repaints every view.
		public void Change(Action change)
		{
			m_undo.Push(Pages.ConvertAll(p => p.Copy()));
			m_redo.Clear();
			change();
			Modified = true;
			Repaint();
		}

		public void Undo()
		{
			Swap(m_undo, m_redo);
		}

		public void Redo()
		{
			Swap(m_redo, m_undo);
		}

		private void Swap(Stack<List<Page>> from, Stack<List<Page>> to)
		{
			if (from.Count == 0)
				return;
			to.Push(Pages);
			Pages = from.Pop();
			Modified = true;
			Repaint();
		}

		public void Repaint()
		{
			foreach (Control v in Views)
				v.Invalidate();
		}
	}
}

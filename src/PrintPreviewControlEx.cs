/*
 * Lets the user drag the print preview page with the left mouse button, showing open and closed
 * hand cursors. Mouse moves with no button held record the pointer and the base control's private
 * scroll position. Moves with the left button held scroll by the pointer's offset through a
 * private base method found in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Resources;
using System.Data.SQLite;
using ClosedXML.Excel;

namespace WindowsFormsApplication1
{
	public class PrintPreviewControlEx : PrintPreviewControl
	{
		//カーソルとその元のアイコンは一度だけ作り、使い回す（ハンドルが解放されないように）
		static readonly Icon handOpenIcon = Resource1.hand_open, handCloseIcon = Resource1.hand_close;
		static readonly Cursor handOpen = new Cursor(handOpenIcon.Handle), handClose = new Cursor(handCloseIcon.Handle);

		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				// Any cursor assigned from outside is replaced by the open hand.
				base.Cursor = handOpen;
			}
		}

		Point oldPosition;
		Point currentPosition;

		Type t;
		MethodInfo mInfo;
		FieldInfo fInfo;

		public PrintPreviewControlEx() : base()
		{
			this.AutoZoom = false;

			t = typeof(PrintPreviewControl);

			//非公開変数にアクセスするためのオブジェクト
			fInfo = t.GetField("position",
				BindingFlags.NonPublic |
				BindingFlags.Instance |
				BindingFlags.ExactBinding);

			//非公開メソッドにアクセスするためのオブジェクト
			mInfo = t.GetMethod("SetPositionNoInvalidate",
				BindingFlags.NonPublic |
				BindingFlags.Instance |
				BindingFlags.ExactBinding);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Monoには非公開のposition・SetPositionNoInvalidateが無いので、ドラッグでの移動はしない
			if (fInfo == null || mInfo == null) return;
			if (e.Button == MouseButtons.Left)
			{
				// Dragging from (100,100) to (90,80) with a recorded position of (0,0) scrolls to
				// (10,20), so the page follows the pointer.
				mInfo.Invoke(this, new object[] { this.currentPosition + (System.Drawing.Size)(oldPosition - new System.Drawing.Size(e.X, e.Y)) });
			}
			else
			{
				oldPosition = new Point(e.X, e.Y);
				// A drag starts from whatever the last move without a button held recorded here.
				currentPosition = (Point)fInfo.GetValue(this);
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Cursor.Current = handClose;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Cursor.Current = handOpen;
		}
		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			Cursor.Current = handOpen;
		}
	}
}

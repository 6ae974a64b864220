/*
 * Edits eight digital pin waveforms on a grid of time columns, and saves them to or loads them
 * from a stimuli text file. BitsSignal and SelectedArea, both indexed [column, pin], are the
 * shared state. The mouse handlers on the eight strips write them, RepaintPinSin draws from them,
 * and the context menu items rewrite one pin's whole row. The zoom bar's Value is the number of
 * columns spread across a strip, while its Maximum fixes how many columns are stored.
 * SaveCurrentFile packs each column's eight pins into a byte and writes a record only where that
 * byte changes, turning the column index into a cycle count from the MCU speed and step;
 * LoadFileToArray reverses this and fills the gaps by holding the last level.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace StimuliGenerator
{
	/// <summary>
	/// Main window and entry point. All signal state lives in its fields, so every handler below
	/// works on one shared model.
	/// </summary>
	public class MainFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Client width of Pic0 in pixels, copied in MainFrm_Resize. All eight strips share this
		/// size, so painting and hit-testing use it for every pin.
		/// </summary>
		private int MW;
		/// <summary>
		/// Strip height in pixels. PinMdl and all vertical drawing positions are derived from it.
		/// </summary>
		private int MH;
		/// <summary>
		/// Loop counters shared by SaveCurrentFile; RepaintPinSin, LoadFileToArray and the menu
		/// handlers declare their own local i instead.
		/// </summary>
		private int i;
		private int i1;
		/// <summary>
		/// Column under the mouse. ChangeCursor sets it, and ChangePinValue and SelectorUnselect
		/// read it.
		/// </summary>
		private int ChPin;
		/// <summary>
		/// Edit chosen by the band the mouse is in: 1 sets high, 0 sets low, and 3 writes
		/// SelCurAction into the selection.
		/// </summary>
		private int ChPinValue;
		/// <summary>
		/// Y boundary between the upper (high) and lower (low) bands, equal to MH / 1.5. For a
		/// 51-pixel strip it is 34.
		/// </summary>
		private int PinMdl;
		/// <summary>
		/// Pin index of the strip last pressed, taken from the digit in its name. Edits and the
		/// context menu items both target this pin; a right-button press sets it before the menu
		/// opens.
		/// </summary>
		private int ClickedPin;
		/// <summary>
		/// Pin levels as 0 or 1, indexed [column, pin]. MainFrm_Load resizes it to Maximum + 1
		/// columns.
		/// </summary>
		private int[,] BitsSignal;
		/// <summary>
		/// Records read by LoadFileToArray: [n,0] is the cycle count and [n,1] is the port byte.
		/// </summary>
		private double[,] LoadedFile;
		/// <summary>
		/// Strip for each pin index, filled in MainFrm_Resize. The context menu items refresh
		/// PinCntrls[ClickedPin], so they need a resize to have run first.
		/// </summary>
		private Control[] PinCntrls;
		/// <summary>
		/// Selection flags, same shape as BitsSignal. A 1 shades the column. The flags are not
		/// written to the file.
		/// </summary>
		private int[,] SelectedArea;
		/// <summary>
		/// Value that a drag in the selection band writes. SelectorUnselect sets it to the opposite
		/// of the pressed column's flag, so one drag either selects or clears.
		/// </summary>
		private int SelCurAction;
		/// <summary>
		/// Unit suffix shown after the time in the status bar, set by the unit radio buttons.
		/// </summary>
		private string MeashTxt;
		/// <summary>
		/// Set by any edit and cleared by a save. Timer1_Tick marks the title from it.
		/// </summary>
		private bool IsFileEdited;
		private about MyAboutFrm;
		private string[] FileParams;

		[STAThread]
		public static void Main()
		{
			Application.Run(new MainFrm());
		}

		/// <summary>
		/// Handlers are attached before InitializeComponent, so any Resize raised while it sets
		/// ClientSize already lays out the strips. The arrays are placeholders until MainFrm_Load
		/// sizes them.
		/// </summary>
		public MainFrm()
		{
			Load += new EventHandler(MainFrm_Load);
			this.Resize += new EventHandler(MainFrm_Resize);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(MainFrm_MouseMove);
			BitsSignal = new int[1, 8];
			LoadedFile = new double[1, 2];
			PinCntrls = new Control[8];
			SelectedArea = new int[1, 8];
			MyAboutFrm = new about();
			InitializeComponent();
		}
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		
		//ATTENTION: The following procedure is required by the Windows Form Designer.
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.Label Label2;
		private System.Windows.Forms.RadioButton _RadioButton1;

		/// <summary>
		/// Replacing the control moves the CheckedChanged handler from the old control to the new
		/// one. The handler is thus attached as soon as InitializeComponent assigns the control,
		/// and a replaced control stops calling it. The other wired properties below follow the
		/// same pattern.
		/// </summary>
		internal System.Windows.Forms.RadioButton RadioButton1
		{
			get{ return _RadioButton1;}
			set
			{
				if (_RadioButton1 != null)
				{
					_RadioButton1.CheckedChanged -= new EventHandler(RadioButton1_CheckedChanged);
				}
				_RadioButton1 = value;
				if (_RadioButton1 != null)
				{
					_RadioButton1.CheckedChanged += new EventHandler(RadioButton1_CheckedChanged);
				}
			}
		}

		private System.Windows.Forms.RadioButton _RadioButton2;

		internal System.Windows.Forms.RadioButton RadioButton2
		{
			get{ return _RadioButton2;}
			set
			{
				if (_RadioButton2 != null)
				{
					_RadioButton2.CheckedChanged -= new EventHandler(RadioButton2_CheckedChanged);
				}
				_RadioButton2 = value;
				if (_RadioButton2 != null)
				{
					_RadioButton2.CheckedChanged += new EventHandler(RadioButton2_CheckedChanged);
				}
			}
		}
		private System.Windows.Forms.HScrollBar _HScrollBar1;

		internal System.Windows.Forms.HScrollBar HScrollBar1
		{
			get{ return _HScrollBar1;}
			set
			{
				if (_HScrollBar1 != null)
				{
					_HScrollBar1.Scroll -= new System.Windows.Forms.ScrollEventHandler(HScrollBar1_Scroll);
				}
				_HScrollBar1 = value;
				if (_HScrollBar1 != null)
				{
					_HScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(HScrollBar1_Scroll);
				}
			}
		}
		internal System.Windows.Forms.Label Label3;
		private System.Windows.Forms.TextBox _SignalStep;

		internal System.Windows.Forms.TextBox SignalStep
		{
			get{ return _SignalStep;}
			set
			{
				if (_SignalStep != null)
				{
					_SignalStep.TextChanged -= new EventHandler(SignalStep_TextChanged);
				}
				_SignalStep = value;
				if (_SignalStep != null)
				{
					_SignalStep.TextChanged += new EventHandler(SignalStep_TextChanged);
				}
			}
		}
		private System.Windows.Forms.StatusBar _StatusBar1;

		internal System.Windows.Forms.StatusBar StatusBar1
		{
			get{ return _StatusBar1;}
			set
			{
				if (_StatusBar1 != null)
				{
					_StatusBar1.DrawItem -= new StatusBarDrawItemEventHandler(StatusBar1_DrawItem);
				}
				_StatusBar1 = value;
				if (_StatusBar1 != null)
				{
					_StatusBar1.DrawItem += new StatusBarDrawItemEventHandler(StatusBar1_DrawItem);
				}
			}
		}
		internal System.Windows.Forms.ToolTip ToolTip1;
		private System.Windows.Forms.PictureBox _Pic0;

		/// <summary>
		/// Each strip gets the same three handlers: MouseDown starts an edit, MouseMove tracks the
		/// column and band, and Paint redraws from BitsSignal and SelectedArea.
		/// </summary>
		internal System.Windows.Forms.PictureBox Pic0
		{
			get{ return _Pic0;}
			set
			{
				if (_Pic0 != null)
				{
					_Pic0.MouseDown -= new MouseEventHandler(Pic0_MouseDown);
					_Pic0.MouseMove -= new MouseEventHandler(Pic0_MouseMove);
					_Pic0.Paint -= new PaintEventHandler(Pic0_Paint);
				}
				_Pic0 = value;
				if (_Pic0 != null)
				{
					_Pic0.MouseDown += new MouseEventHandler(Pic0_MouseDown);
					_Pic0.MouseMove += new MouseEventHandler(Pic0_MouseMove);
					_Pic0.Paint += new PaintEventHandler(Pic0_Paint);
				}
			}
		}
		private System.Windows.Forms.PictureBox _Pic1;

		internal System.Windows.Forms.PictureBox Pic1
		{
			get{ return _Pic1;}
			set
			{
				if (_Pic1 != null)
				{
					_Pic1.MouseDown -= new MouseEventHandler(Pic1_MouseDown);
					_Pic1.MouseMove -= new MouseEventHandler(Pic1_MouseMove);
					_Pic1.Paint -= new PaintEventHandler(Pic1_Paint);
				}
				_Pic1 = value;
				if (_Pic1 != null)
				{
					_Pic1.MouseDown += new MouseEventHandler(Pic1_MouseDown);
					_Pic1.MouseMove += new MouseEventHandler(Pic1_MouseMove);
					_Pic1.Paint += new PaintEventHandler(Pic1_Paint);
				}
			}
		}
		private System.Windows.Forms.PictureBox _Pic3;

		internal System.Windows.Forms.PictureBox Pic3
		{
			get{ return _Pic3;}
			set
			{
				if (_Pic3 != null)
				{
					_Pic3.MouseDown -= new MouseEventHandler(Pic3_MouseDown);
					_Pic3.MouseMove -= new MouseEventHandler(Pic3_MouseMove);
					_Pic3.Paint -= new PaintEventHandler(Pic3_Paint);
				}
				_Pic3 = value;
				if (_Pic3 != null)
				{
					_Pic3.MouseDown += new MouseEventHandler(Pic3_MouseDown);
					_Pic3.MouseMove += new MouseEventHandler(Pic3_MouseMove);
					_Pic3.Paint += new PaintEventHandler(Pic3_Paint);
				}
			}
		}
		private System.Windows.Forms.PictureBox _Pic4;

		internal System.Windows.Forms.PictureBox Pic4
		{
			get{ return _Pic4;}
			set
			{
				if (_Pic4 != null)
				{
					_Pic4.MouseDown -= new MouseEventHandler(Pic4_MouseDown);
					_Pic4.MouseMove -= new MouseEventHandler(Pic4_MouseMove);
					_Pic4.Paint -= new PaintEventHandler(Pic4_Paint);
				}
				_Pic4 = value;
				if (_Pic4 != null)
				{
					_Pic4.MouseDown += new MouseEventHandler(Pic4_MouseDown);
					_Pic4.MouseMove += new MouseEventHandler(Pic4_MouseMove);
					_Pic4.Paint += new PaintEventHandler(Pic4_Paint);
				}
			}
		}
		private System.Windows.Forms.PictureBox _Pic5;

		internal System.Windows.Forms.PictureBox Pic5
		{
			get{ return _Pic5;}
			set
			{
				if (_Pic5 != null)
				{
					_Pic5.MouseDown -= new MouseEventHandler(Pic5_MouseDown);
					_Pic5.MouseMove -= new MouseEventHandler(Pic5_MouseMove);
					_Pic5.Paint -= new PaintEventHandler(Pic5_Paint);
				}
				_Pic5 = value;
				if (_Pic5 != null)
				{
					_Pic5.MouseDown += new MouseEventHandler(Pic5_MouseDown);
					_Pic5.MouseMove += new MouseEventHandler(Pic5_MouseMove);
					_Pic5.Paint += new PaintEventHandler(Pic5_Paint);
				}
			}
		}
		private System.Windows.Forms.PictureBox _Pic6;

		internal System.Windows.Forms.PictureBox Pic6
		{
			get{ return _Pic6;}
			set
			{
				if (_Pic6 != null)
				{
					_Pic6.MouseDown -= new MouseEventHandler(Pic6_MouseDown);
					_Pic6.MouseMove -= new MouseEventHandler(Pic6_MouseMove);
					_Pic6.Paint -= new PaintEventHandler(Pic6_Paint);
				}
				_Pic6 = value;
				if (_Pic6 != null)
				{
					_Pic6.MouseDown += new MouseEventHandler(Pic6_MouseDown);
					_Pic6.MouseMove += new MouseEventHandler(Pic6_MouseMove);
					_Pic6.Paint += new PaintEventHandler(Pic6_Paint);
				}
			}
		}
		private System.Windows.Forms.PictureBox _Pic7;

		internal System.Windows.Forms.PictureBox Pic7
		{
			get{ return _Pic7;}
			set
			{
				if (_Pic7 != null)
				{
					_Pic7.MouseDown -= new MouseEventHandler(Pic7_MouseDown);
					_Pic7.MouseMove -= new MouseEventHandler(Pic7_MouseMove);
					_Pic7.Paint -= new PaintEventHandler(Pic7_Paint);
				}
				_Pic7 = value;
				if (_Pic7 != null)
				{
					_Pic7.MouseDown += new MouseEventHandler(Pic7_MouseDown);
					_Pic7.MouseMove += new MouseEventHandler(Pic7_MouseMove);
					_Pic7.Paint += new PaintEventHandler(Pic7_Paint);
				}
			}
		}
		private System.Windows.Forms.PictureBox _Pic2;

		internal System.Windows.Forms.PictureBox Pic2
		{
			get{ return _Pic2;}
			set
			{
				if (_Pic2 != null)
				{
					_Pic2.MouseDown -= new MouseEventHandler(Pic2_MouseDown);
					_Pic2.MouseMove -= new MouseEventHandler(Pic2_MouseMove);
					_Pic2.Paint -= new PaintEventHandler(Pic2_Paint);
				}
				_Pic2 = value;
				if (_Pic2 != null)
				{
					_Pic2.MouseDown += new MouseEventHandler(Pic2_MouseDown);
					_Pic2.MouseMove += new MouseEventHandler(Pic2_MouseMove);
					_Pic2.Paint += new PaintEventHandler(Pic2_Paint);
				}
			}
		}
		/// <summary>
		/// Plain properties, because these controls have no handlers to move.
		/// </summary>
		private System.Windows.Forms.Label _LblPins0;

		internal System.Windows.Forms.Label LblPins0
		{
			get{ return _LblPins0;}
			set
			{
				_LblPins0 = value;
			}
		}
		private System.Windows.Forms.Label _LblPins1;

		internal System.Windows.Forms.Label LblPins1
		{
			get{ return _LblPins1;}
			set
			{
				_LblPins1 = value;
			}
		}
		private System.Windows.Forms.Label _LblPins6;

		internal System.Windows.Forms.Label LblPins6
		{
			get{ return _LblPins6;}
			set
			{
				_LblPins6 = value;
			}
		}
		private System.Windows.Forms.Label _LblPins7;

		internal System.Windows.Forms.Label LblPins7
		{
			get{ return _LblPins7;}
			set
			{
				_LblPins7 = value;
			}
		}
		private System.Windows.Forms.Label _LblPins3;

		internal System.Windows.Forms.Label LblPins3
		{
			get{ return _LblPins3;}
			set
			{
				_LblPins3 = value;
			}
		}
		private System.Windows.Forms.Label _LblPins4;

		internal System.Windows.Forms.Label LblPins4
		{
			get{ return _LblPins4;}
			set
			{
				_LblPins4 = value;
			}
		}
		private System.Windows.Forms.Label _LblPins5;

		internal System.Windows.Forms.Label LblPins5
		{
			get{ return _LblPins5;}
			set
			{
				_LblPins5 = value;
			}
		}
		private System.Windows.Forms.Label _LblPins2;

		internal System.Windows.Forms.Label LblPins2
		{
			get{ return _LblPins2;}
			set
			{
				_LblPins2 = value;
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem1;

		internal System.Windows.Forms.MenuItem MenuItem1
		{
			get{ return _MenuItem1;}
			set
			{
				if (_MenuItem1 != null)
				{
					_MenuItem1.Click -= new EventHandler(MenuItem1_Click);
				}
				_MenuItem1 = value;
				if (_MenuItem1 != null)
				{
					_MenuItem1.Click += new EventHandler(MenuItem1_Click);
				}
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem2;

		internal System.Windows.Forms.MenuItem MenuItem2
		{
			get{ return _MenuItem2;}
			set
			{
				if (_MenuItem2 != null)
				{
					_MenuItem2.Click -= new EventHandler(MenuItem2_Click);
				}
				_MenuItem2 = value;
				if (_MenuItem2 != null)
				{
					_MenuItem2.Click += new EventHandler(MenuItem2_Click);
				}
			}
		}
		/// <summary>
		/// Context menu shared by all eight strips. Its items act on ClickedPin.
		/// </summary>
		private System.Windows.Forms.ContextMenu _AllBitsOperations;

		internal System.Windows.Forms.ContextMenu AllBitsOperations
		{
			get{ return _AllBitsOperations;}
			set
			{
				_AllBitsOperations = value;
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem3;

		internal System.Windows.Forms.MenuItem MenuItem3
		{
			get{ return _MenuItem3;}
			set
			{
				if (_MenuItem3 != null)
				{
					_MenuItem3.Click -= new EventHandler(MenuItem3_Click);
				}
				_MenuItem3 = value;
				if (_MenuItem3 != null)
				{
					_MenuItem3.Click += new EventHandler(MenuItem3_Click);
				}
			}
		}
		private System.Windows.Forms.StatusBarPanel _CurTimeTick;

		internal System.Windows.Forms.StatusBarPanel CurTimeTick
		{
			get{ return _CurTimeTick;}
			set
			{
				_CurTimeTick = value;
			}
		}
		private System.Windows.Forms.StatusBarPanel _StatusBarPanel1;

		internal System.Windows.Forms.StatusBarPanel StatusBarPanel1
		{
			get{ return _StatusBarPanel1;}
			set
			{
				_StatusBarPanel1 = value;
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem4;

		internal System.Windows.Forms.MenuItem MenuItem4
		{
			get{ return _MenuItem4;}
			set
			{
				if (_MenuItem4 != null)
				{
					_MenuItem4.Click -= new EventHandler(MenuItem4_Click);
				}
				_MenuItem4 = value;
				if (_MenuItem4 != null)
				{
					_MenuItem4.Click += new EventHandler(MenuItem4_Click);
				}
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem5;

		internal System.Windows.Forms.MenuItem MenuItem5
		{
			get{ return _MenuItem5;}
			set
			{
				if (_MenuItem5 != null)
				{
					_MenuItem5.Click -= new EventHandler(MenuItem5_Click);
				}
				_MenuItem5 = value;
				if (_MenuItem5 != null)
				{
					_MenuItem5.Click += new EventHandler(MenuItem5_Click);
				}
			}
		}
		private System.Windows.Forms.MainMenu _MainMenu1;

		internal System.Windows.Forms.MainMenu MainMenu1
		{
			get{ return _MainMenu1;}
			set
			{
				_MainMenu1 = value;
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem6;

		internal System.Windows.Forms.MenuItem MenuItem6
		{
			get{ return _MenuItem6;}
			set
			{
				if (_MenuItem6 != null)
				{
					_MenuItem6.Click -= new EventHandler(MenuItem6_Click);
				}
				_MenuItem6 = value;
				if (_MenuItem6 != null)
				{
					_MenuItem6.Click += new EventHandler(MenuItem6_Click);
				}
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem7;

		internal System.Windows.Forms.MenuItem MenuItem7
		{
			get{ return _MenuItem7;}
			set
			{
				_MenuItem7 = value;
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem8;

		internal System.Windows.Forms.MenuItem MenuItem8
		{
			get{ return _MenuItem8;}
			set
			{
				if (_MenuItem8 != null)
				{
					_MenuItem8.Click -= new EventHandler(MenuItem8_Click);
				}
				_MenuItem8 = value;
				if (_MenuItem8 != null)
				{
					_MenuItem8.Click += new EventHandler(MenuItem8_Click);
				}
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem9;

		internal System.Windows.Forms.MenuItem MenuItem9
		{
			get{ return _MenuItem9;}
			set
			{
				if (_MenuItem9 != null)
				{
					_MenuItem9.Click -= new EventHandler(MenuItem9_Click);
				}
				_MenuItem9 = value;
				if (_MenuItem9 != null)
				{
					_MenuItem9.Click += new EventHandler(MenuItem9_Click);
				}
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem10;

		internal System.Windows.Forms.MenuItem MenuItem10
		{
			get{ return _MenuItem10;}
			set
			{
				if (_MenuItem10 != null)
				{
					_MenuItem10.Click -= new EventHandler(MenuItem10_Click);
				}
				_MenuItem10 = value;
				if (_MenuItem10 != null)
				{
					_MenuItem10.Click += new EventHandler(MenuItem10_Click);
				}
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem11;

		internal System.Windows.Forms.MenuItem MenuItem11
		{
			get{ return _MenuItem11;}
			set
			{
				if (_MenuItem11 != null)
				{
					_MenuItem11.Click -= new EventHandler(MenuItem11_Click);
				}
				_MenuItem11 = value;
				if (_MenuItem11 != null)
				{
					_MenuItem11.Click += new EventHandler(MenuItem11_Click);
				}
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem12;

		internal System.Windows.Forms.MenuItem MenuItem12
		{
			get{ return _MenuItem12;}
			set
			{
				_MenuItem12 = value;
			}
		}
		private System.Windows.Forms.MenuItem _MenuItem13;

		internal System.Windows.Forms.MenuItem MenuItem13
		{
			get{ return _MenuItem13;}
			set
			{
				if (_MenuItem13 != null)
				{
					_MenuItem13.Click -= new EventHandler(MenuItem13_Click);
				}
				_MenuItem13 = value;
				if (_MenuItem13 != null)
				{
					_MenuItem13.Click += new EventHandler(MenuItem13_Click);
				}
			}
		}
		private System.Windows.Forms.Panel _Panel1;

		internal System.Windows.Forms.Panel Panel1
		{
			get{ return _Panel1;}
			set
			{
				_Panel1 = value;
			}
		}
		private System.Windows.Forms.OpenFileDialog _OpenFileSTI;

		internal System.Windows.Forms.OpenFileDialog OpenFileSTI
		{
			get{ return _OpenFileSTI;}
			set
			{
				_OpenFileSTI = value;
			}
		}
		private System.Windows.Forms.SaveFileDialog _SaveFileSTI;

		internal System.Windows.Forms.SaveFileDialog SaveFileSTI
		{
			get{ return _SaveFileSTI;}
			set
			{
				if (_SaveFileSTI != null)
				{
					_SaveFileSTI.FileOk -= new System.ComponentModel.CancelEventHandler(SaveFileSTI_FileOk);
				}
				_SaveFileSTI = value;
				if (_SaveFileSTI != null)
				{
					_SaveFileSTI.FileOk += new System.ComponentModel.CancelEventHandler(SaveFileSTI_FileOk);
				}
			}
		}
		private System.Windows.Forms.Timer _Timer1;

		internal System.Windows.Forms.Timer Timer1
		{
			get{ return _Timer1;}
			set
			{
				if (_Timer1 != null)
				{
					_Timer1.Tick -= new EventHandler(Timer1_Tick);
				}
				_Timer1 = value;
				if (_Timer1 != null)
				{
					_Timer1.Tick += new EventHandler(Timer1_Tick);
				}
			}
		}
		private System.Windows.Forms.TextBox _MCUSpeed;

		internal System.Windows.Forms.TextBox MCUSpeed
		{
			get{ return _MCUSpeed;}
			set
			{
				_MCUSpeed = value;
			}
		}
		private System.Windows.Forms.StatusBarPanel _Donate;

		internal System.Windows.Forms.StatusBarPanel Donate
		{
			get{ return _Donate;}
			set
			{
				_Donate = value;
			}
		}
		private System.Windows.Forms.LinkLabel _DonateLbl;

		internal System.Windows.Forms.LinkLabel DonateLbl
		{
			get{ return _DonateLbl;}
			set
			{
				if (_DonateLbl != null)
				{
					_DonateLbl.LinkClicked -= new LinkLabelLinkClickedEventHandler(DonateLbl_LinkClicked);
				}
				_DonateLbl = value;
				if (_DonateLbl != null)
				{
					_DonateLbl.LinkClicked += new LinkLabelLinkClickedEventHandler(DonateLbl_LinkClicked);
				}
			}
		}
		private IContainer components;
		/// <summary>
		/// Builds the layout. The top bar holds the MCU speed (MHz, default 8.000), the display
		/// step (default 50), the us/ms choice and the zoom bar (10 to 309, starting at 10). Below
		/// it sit eight 768×48 strips sharing the AllBitsOperations menu, and a three-panel status
		/// bar whose last panel is owner-drawn so DonateLbl can sit on it. It also sets up the File
		/// and Help menus, the .sti open and save dialogs, and a 2000 ms timer. Assigning each
		/// control through its property attaches its handlers.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrm));
			this.Label1 = new System.Windows.Forms.Label();
			this.MCUSpeed = new System.Windows.Forms.TextBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.SignalStep = new System.Windows.Forms.TextBox();
			this.RadioButton1 = new System.Windows.Forms.RadioButton();
			this.RadioButton2 = new System.Windows.Forms.RadioButton();
			this.Pic0 = new System.Windows.Forms.PictureBox();
			this.AllBitsOperations = new System.Windows.Forms.ContextMenu();
			this.MenuItem1 = new System.Windows.Forms.MenuItem();
			this.MenuItem2 = new System.Windows.Forms.MenuItem();
			this.MenuItem3 = new System.Windows.Forms.MenuItem();
			this.MenuItem5 = new System.Windows.Forms.MenuItem();
			this.MenuItem4 = new System.Windows.Forms.MenuItem();
			this.HScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.Label3 = new System.Windows.Forms.Label();
			this.StatusBar1 = new System.Windows.Forms.StatusBar();
			this.CurTimeTick = new System.Windows.Forms.StatusBarPanel();
			this.StatusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.Donate = new System.Windows.Forms.StatusBarPanel();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.DonateLbl = new System.Windows.Forms.LinkLabel();
			this.Pic1 = new System.Windows.Forms.PictureBox();
			this.Pic3 = new System.Windows.Forms.PictureBox();
			this.Pic4 = new System.Windows.Forms.PictureBox();
			this.Pic5 = new System.Windows.Forms.PictureBox();
			this.Pic6 = new System.Windows.Forms.PictureBox();
			this.Pic7 = new System.Windows.Forms.PictureBox();
			this.Pic2 = new System.Windows.Forms.PictureBox();
			this.LblPins0 = new System.Windows.Forms.Label();
			this.LblPins1 = new System.Windows.Forms.Label();
			this.LblPins2 = new System.Windows.Forms.Label();
			this.LblPins3 = new System.Windows.Forms.Label();
			this.LblPins4 = new System.Windows.Forms.Label();
			this.LblPins5 = new System.Windows.Forms.Label();
			this.LblPins6 = new System.Windows.Forms.Label();
			this.LblPins7 = new System.Windows.Forms.Label();
			this.MainMenu1 = new System.Windows.Forms.MainMenu();
			this.MenuItem6 = new System.Windows.Forms.MenuItem();
			this.MenuItem9 = new System.Windows.Forms.MenuItem();
			this.MenuItem10 = new System.Windows.Forms.MenuItem();
			this.MenuItem11 = new System.Windows.Forms.MenuItem();
			this.MenuItem12 = new System.Windows.Forms.MenuItem();
			this.MenuItem13 = new System.Windows.Forms.MenuItem();
			this.MenuItem7 = new System.Windows.Forms.MenuItem();
			this.MenuItem8 = new System.Windows.Forms.MenuItem();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.OpenFileSTI = new System.Windows.Forms.OpenFileDialog();
			this.SaveFileSTI = new System.Windows.Forms.SaveFileDialog();
			this.Timer1 = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.CurTimeTick)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Donate)).BeginInit();
			this.SuspendLayout();
			// 
			// Label1
			// 
			this.Label1.AccessibleDescription = "";
			this.Label1.Location = new System.Drawing.Point(8, 11);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(104, 16);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "MCU speed (MHZ):";
			this.ToolTip1.SetToolTip(this.Label1, "Speed of MCU from AVR Studio.");
			// 
			// MCUSpeed
			// 
			this.MCUSpeed.Location = new System.Drawing.Point(112, 8);
			this.MCUSpeed.Name = "MCUSpeed";
			this.MCUSpeed.Size = new System.Drawing.Size(48, 20);
			this.MCUSpeed.TabIndex = 1;
			this.MCUSpeed.Text = "8.000";
			this.MCUSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ToolTip1.SetToolTip(this.MCUSpeed, "Speed of MCU from AVR Studio.");
			this.MCUSpeed.WordWrap = false;
			// 
			// Label2
			// 
			this.Label2.Location = new System.Drawing.Point(208, 11);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(120, 16);
			this.Label2.TabIndex = 2;
			this.Label2.Text = "Display step (us/ms):";
			// 
			// SignalStep
			// 
			this.SignalStep.Location = new System.Drawing.Point(328, 8);
			this.SignalStep.Name = "SignalStep";
			this.SignalStep.Size = new System.Drawing.Size(48, 20);
			this.SignalStep.TabIndex = 3;
			this.SignalStep.Text = "50";
			this.SignalStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.SignalStep.WordWrap = false;
			// 
			// RadioButton1
			// 
			this.RadioButton1.Checked = true;
			this.RadioButton1.Location = new System.Drawing.Point(392, 6);
			this.RadioButton1.Name = "RadioButton1";
			this.RadioButton1.Size = new System.Drawing.Size(40, 24);
			this.RadioButton1.TabIndex = 4;
			this.RadioButton1.TabStop = true;
			this.RadioButton1.Text = "us";
			// 
			// RadioButton2
			// 
			this.RadioButton2.Location = new System.Drawing.Point(432, 6);
			this.RadioButton2.Name = "RadioButton2";
			this.RadioButton2.Size = new System.Drawing.Size(40, 24);
			this.RadioButton2.TabIndex = 5;
			this.RadioButton2.Text = "ms";
			// 
			// Pic0
			// 
			this.Pic0.BackColor = System.Drawing.Color.White;
			this.Pic0.ContextMenu = this.AllBitsOperations;
			this.Pic0.Location = new System.Drawing.Point(48, 40);
			this.Pic0.Name = "Pic0";
			this.Pic0.Size = new System.Drawing.Size(768, 48);
			this.Pic0.TabIndex = 6;
			this.Pic0.TabStop = false;
			// 
			// AllBitsOperations
			// 
			this.AllBitsOperations.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.MenuItem1,
																							  this.MenuItem2,
																							  this.MenuItem3,
																							  this.MenuItem5,
																							  this.MenuItem4});
			// 
			// MenuItem1
			// 
			this.MenuItem1.Index = 0;
			this.MenuItem1.Text = "Set all signal to Low (0)";
			// 
			// MenuItem2
			// 
			this.MenuItem2.Index = 1;
			this.MenuItem2.Text = "Set all signal to High (1)";
			// 
			// MenuItem3
			// 
			this.MenuItem3.Index = 2;
			this.MenuItem3.Text = "Invert all signal";
			// 
			// MenuItem5
			// 
			this.MenuItem5.Index = 3;
			this.MenuItem5.Text = "Invert signal in selections";
			// 
			// MenuItem4
			// 
			this.MenuItem4.Index = 4;
			this.MenuItem4.Text = "Clear selection";
			// 
			// HScrollBar1
			// 
			this.HScrollBar1.Location = new System.Drawing.Point(552, 10);
			this.HScrollBar1.Maximum = 309;
			this.HScrollBar1.Minimum = 10;
			this.HScrollBar1.Name = "HScrollBar1";
			this.HScrollBar1.Size = new System.Drawing.Size(208, 16);
			this.HScrollBar1.TabIndex = 7;
			this.HScrollBar1.Value = 10;
			// 
			// Label3
			// 
			this.Label3.Location = new System.Drawing.Point(512, 11);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(40, 16);
			this.Label3.TabIndex = 8;
			this.Label3.Text = "Zoom:";
			// 
			// StatusBar1
			// 
			this.StatusBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.StatusBar1.Location = new System.Drawing.Point(0, 486);
			this.StatusBar1.Name = "StatusBar1";
			this.StatusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						   this.CurTimeTick,
																						   this.StatusBarPanel1,
																						   this.Donate});
			this.StatusBar1.ShowPanels = true;
			this.StatusBar1.Size = new System.Drawing.Size(824, 24);
			this.StatusBar1.TabIndex = 10;
			// 
			// CurTimeTick
			// 
			this.CurTimeTick.Width = 60;
			// 
			// StatusBarPanel1
			// 
			this.StatusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.StatusBarPanel1.Width = 688;
			// 
			// Donate
			// 
			this.Donate.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.Donate.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.Donate.Text = "*Donate*";
			this.Donate.Width = 60;
			// 
			// DonateLbl
			// 
			this.DonateLbl.AutoSize = true;
			this.DonateLbl.BackColor = System.Drawing.Color.Transparent;
			this.DonateLbl.Location = new System.Drawing.Point(757, 492);
			this.DonateLbl.Name = "DonateLbl";
			this.DonateLbl.Size = new System.Drawing.Size(41, 16);
			this.DonateLbl.TabIndex = 27;
			this.DonateLbl.TabStop = true;
			this.DonateLbl.Text = "Donate";
			this.ToolTip1.SetToolTip(this.DonateLbl, "http://www.software.example/Donate.htm");
			// 
			// Pic1
			// 
			this.Pic1.BackColor = System.Drawing.Color.White;
			this.Pic1.ContextMenu = this.AllBitsOperations;
			this.Pic1.Location = new System.Drawing.Point(48, 96);
			this.Pic1.Name = "Pic1";
			this.Pic1.Size = new System.Drawing.Size(768, 48);
			this.Pic1.TabIndex = 11;
			this.Pic1.TabStop = false;
			// 
			// Pic3
			// 
			this.Pic3.BackColor = System.Drawing.Color.White;
			this.Pic3.ContextMenu = this.AllBitsOperations;
			this.Pic3.Location = new System.Drawing.Point(48, 208);
			this.Pic3.Name = "Pic3";
			this.Pic3.Size = new System.Drawing.Size(768, 48);
			this.Pic3.TabIndex = 12;
			this.Pic3.TabStop = false;
			// 
			// Pic4
			// 
			this.Pic4.BackColor = System.Drawing.Color.White;
			this.Pic4.ContextMenu = this.AllBitsOperations;
			this.Pic4.Location = new System.Drawing.Point(48, 264);
			this.Pic4.Name = "Pic4";
			this.Pic4.Size = new System.Drawing.Size(768, 48);
			this.Pic4.TabIndex = 13;
			this.Pic4.TabStop = false;
			// 
			// Pic5
			// 
			this.Pic5.BackColor = System.Drawing.Color.White;
			this.Pic5.ContextMenu = this.AllBitsOperations;
			this.Pic5.Location = new System.Drawing.Point(48, 320);
			this.Pic5.Name = "Pic5";
			this.Pic5.Size = new System.Drawing.Size(768, 48);
			this.Pic5.TabIndex = 14;
			this.Pic5.TabStop = false;
			// 
			// Pic6
			// 
			this.Pic6.BackColor = System.Drawing.Color.White;
			this.Pic6.ContextMenu = this.AllBitsOperations;
			this.Pic6.Location = new System.Drawing.Point(48, 376);
			this.Pic6.Name = "Pic6";
			this.Pic6.Size = new System.Drawing.Size(768, 48);
			this.Pic6.TabIndex = 15;
			this.Pic6.TabStop = false;
			// 
			// Pic7
			// 
			this.Pic7.BackColor = System.Drawing.Color.White;
			this.Pic7.ContextMenu = this.AllBitsOperations;
			this.Pic7.Location = new System.Drawing.Point(48, 432);
			this.Pic7.Name = "Pic7";
			this.Pic7.Size = new System.Drawing.Size(768, 48);
			this.Pic7.TabIndex = 16;
			this.Pic7.TabStop = false;
			// 
			// Pic2
			// 
			this.Pic2.BackColor = System.Drawing.Color.White;
			this.Pic2.ContextMenu = this.AllBitsOperations;
			this.Pic2.Location = new System.Drawing.Point(48, 152);
			this.Pic2.Name = "Pic2";
			this.Pic2.Size = new System.Drawing.Size(768, 48);
			this.Pic2.TabIndex = 17;
			this.Pic2.TabStop = false;
			// 
			// LblPins0
			// 
			this.LblPins0.AutoSize = true;
			this.LblPins0.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins0.Location = new System.Drawing.Point(0, 40);
			this.LblPins0.Name = "LblPins0";
			this.LblPins0.Size = new System.Drawing.Size(33, 22);
			this.LblPins0.TabIndex = 18;
			this.LblPins0.Text = "Pin0";
			// 
			// LblPins1
			// 
			this.LblPins1.AutoSize = true;
			this.LblPins1.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins1.Location = new System.Drawing.Point(0, 104);
			this.LblPins1.Name = "LblPins1";
			this.LblPins1.Size = new System.Drawing.Size(33, 22);
			this.LblPins1.TabIndex = 19;
			this.LblPins1.Text = "Pin1";
			// 
			// LblPins2
			// 
			this.LblPins2.AutoSize = true;
			this.LblPins2.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins2.Location = new System.Drawing.Point(0, 160);
			this.LblPins2.Name = "LblPins2";
			this.LblPins2.Size = new System.Drawing.Size(33, 22);
			this.LblPins2.TabIndex = 20;
			this.LblPins2.Text = "Pin2";
			// 
			// LblPins3
			// 
			this.LblPins3.AutoSize = true;
			this.LblPins3.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins3.Location = new System.Drawing.Point(0, 216);
			this.LblPins3.Name = "LblPins3";
			this.LblPins3.Size = new System.Drawing.Size(33, 22);
			this.LblPins3.TabIndex = 21;
			this.LblPins3.Text = "Pin3";
			// 
			// LblPins4
			// 
			this.LblPins4.AutoSize = true;
			this.LblPins4.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins4.Location = new System.Drawing.Point(0, 272);
			this.LblPins4.Name = "LblPins4";
			this.LblPins4.Size = new System.Drawing.Size(33, 22);
			this.LblPins4.TabIndex = 22;
			this.LblPins4.Text = "Pin4";
			// 
			// LblPins5
			// 
			this.LblPins5.AutoSize = true;
			this.LblPins5.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins5.Location = new System.Drawing.Point(0, 328);
			this.LblPins5.Name = "LblPins5";
			this.LblPins5.Size = new System.Drawing.Size(33, 22);
			this.LblPins5.TabIndex = 23;
			this.LblPins5.Text = "Pin5";
			// 
			// LblPins6
			// 
			this.LblPins6.AutoSize = true;
			this.LblPins6.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins6.Location = new System.Drawing.Point(0, 384);
			this.LblPins6.Name = "LblPins6";
			this.LblPins6.Size = new System.Drawing.Size(33, 22);
			this.LblPins6.TabIndex = 24;
			this.LblPins6.Text = "Pin6";
			// 
			// LblPins7
			// 
			this.LblPins7.AutoSize = true;
			this.LblPins7.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.LblPins7.Location = new System.Drawing.Point(0, 440);
			this.LblPins7.Name = "LblPins7";
			this.LblPins7.Size = new System.Drawing.Size(33, 22);
			this.LblPins7.TabIndex = 25;
			this.LblPins7.Text = "Pin7";
			// 
			// MainMenu1
			// 
			this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.MenuItem6,
																					   this.MenuItem7});
			// 
			// MenuItem6
			// 
			this.MenuItem6.Index = 0;
			this.MenuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.MenuItem9,
																					  this.MenuItem10,
																					  this.MenuItem11,
																					  this.MenuItem12,
																					  this.MenuItem13});
			this.MenuItem6.Text = "&File";
			// 
			// MenuItem9
			// 
			this.MenuItem9.Index = 0;
			this.MenuItem9.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.MenuItem9.Text = "&Load...";
			// 
			// MenuItem10
			// 
			this.MenuItem10.Index = 1;
			this.MenuItem10.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.MenuItem10.Text = "&Save";
			// 
			// MenuItem11
			// 
			this.MenuItem11.Index = 2;
			this.MenuItem11.Text = "Save &As...";
			// 
			// MenuItem12
			// 
			this.MenuItem12.Index = 3;
			this.MenuItem12.Text = "-";
			// 
			// MenuItem13
			// 
			this.MenuItem13.Index = 4;
			this.MenuItem13.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.MenuItem13.Text = "E&xit";
			// 
			// MenuItem7
			// 
			this.MenuItem7.Index = 1;
			this.MenuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.MenuItem8});
			this.MenuItem7.Text = "&Help";
			// 
			// MenuItem8
			// 
			this.MenuItem8.Index = 0;
			this.MenuItem8.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.MenuItem8.Text = "&About";
			// 
			// Panel1
			// 
			this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.Panel1.Location = new System.Drawing.Point(0, 0);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(824, 32);
			this.Panel1.TabIndex = 26;
			// 
			// OpenFileSTI
			// 
			this.OpenFileSTI.DefaultExt = "*.sti";
			this.OpenFileSTI.Filter = "Stimuli files (.sti)| *.sti";
			this.OpenFileSTI.RestoreDirectory = true;
			// 
			// SaveFileSTI
			// 
			this.SaveFileSTI.CreatePrompt = true;
			this.SaveFileSTI.DefaultExt = "*.sti";
			this.SaveFileSTI.Filter = "Stimuli files (.sti)| *.sti";
			this.SaveFileSTI.RestoreDirectory = true;
			// 
			// Timer1
			// 
			this.Timer1.Enabled = true;
			this.Timer1.Interval = 2000;
			// 
			// MainFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(824, 510);
			this.Controls.Add(this.DonateLbl);
			this.Controls.Add(this.LblPins7);
			this.Controls.Add(this.LblPins6);
			this.Controls.Add(this.LblPins5);
			this.Controls.Add(this.LblPins4);
			this.Controls.Add(this.LblPins3);
			this.Controls.Add(this.LblPins2);
			this.Controls.Add(this.LblPins1);
			this.Controls.Add(this.LblPins0);
			this.Controls.Add(this.RadioButton1);
			this.Controls.Add(this.SignalStep);
			this.Controls.Add(this.MCUSpeed);
			this.Controls.Add(this.Pic2);
			this.Controls.Add(this.Pic7);
			this.Controls.Add(this.Pic6);
			this.Controls.Add(this.Pic5);
			this.Controls.Add(this.Pic4);
			this.Controls.Add(this.Pic3);
			this.Controls.Add(this.Pic1);
			this.Controls.Add(this.StatusBar1);
			this.Controls.Add(this.HScrollBar1);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.Pic0);
			this.Controls.Add(this.RadioButton2);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.Panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.MainMenu1;
			this.Name = "MainFrm";
			this.Text = "Stimuli for AVR Studio - Untitled1";
			((System.ComponentModel.ISupportInitialize)(this.CurTimeTick)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Donate)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Sizes both grids to Maximum + 1 columns, which is 310 with the designer's Maximum of
		/// 309. Every column the zoom bar can show, and every column the save and load loops visit,
		/// therefore has a slot.
		/// </summary>
		private void MainFrm_Load(object sender, System.EventArgs e)
		{
			BitsSignal = new int[HScrollBar1.Maximum + 1, 8];
			SelectedArea = new int[HScrollBar1.Maximum + 1, 8];
			IsFileEdited = false;
		}

		/// <summary>
		/// Zoom changes only how many columns fit across a strip, so a repaint is all it takes.
		/// </summary>
		private void HScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			Pic0.Refresh();
			Pic1.Refresh();
			Pic2.Refresh();
			Pic3.Refresh();
			Pic4.Refresh();
			Pic5.Refresh();
			Pic6.Refresh();
			Pic7.Refresh();
		}

		/// <summary>
		/// Stretches the strips, rescales the labels and stacks the eight strips down the form with
		/// a gap of 1% of the client height. It then caches the size used for drawing and
		/// hit-testing.
		/// </summary>
		private void MainFrm_Resize(object sender, System.EventArgs e)
		{
			Pic0.Width = ClientSize.Width;
			Pic1.Width = ClientSize.Width;
			Pic2.Width = ClientSize.Width;
			Pic3.Width = ClientSize.Width;
			Pic4.Width = ClientSize.Width;
			Pic5.Width = ClientSize.Width;
			Pic6.Width = ClientSize.Width;
			Pic7.Width = ClientSize.Width;
			// The pin label font scales with the form width, and the strips start right after the
			// label width. The font it replaces is released.
			System.Drawing.Font oldFont = LblPins0.Font;
			// A form 840 pixels wide gives 14-point labels.
			LblPins0.Font = new System.Drawing.Font("Arial Narrow", (float)(this.Width / 60d));
			LblPins1.Font = LblPins0.Font;
			LblPins2.Font = LblPins0.Font;
			LblPins3.Font = LblPins0.Font;
			LblPins4.Font = LblPins0.Font;
			LblPins5.Font = LblPins0.Font;
			LblPins6.Font = LblPins0.Font;
			LblPins7.Font = LblPins0.Font;
			oldFont.Dispose();
			// Left equals the label width, which depends on the new font, so this step must come
			// after the fonts are set.
			Pic0.Left = LblPins0.Width;
			Pic1.Left = LblPins0.Width;
			Pic2.Left = LblPins0.Width;
			Pic3.Left = LblPins0.Width;
			Pic4.Left = LblPins0.Width;
			Pic5.Left = LblPins0.Width;
			Pic6.Left = LblPins0.Width;
			Pic7.Left = LblPins0.Width;
			// Height of one strip: the space below Pic0's top and above the status bar, less 7%
			// for gaps, split eight ways. With a 510-pixel client, Pic0 at 40 and a 24-pixel
			// status bar, this is (510 - 40 - 24 - 35.7) / 8 - 0.64 ≈ 50.65, rounded to 51.
			Pic0.Height = (int)Math.Round(((ClientSize.Height - Pic0.Top - StatusBar1.Height) - ClientSize.Height / 100d * 7d) / 8d - ClientSize.Height / 800d);
			// Each strip starts one strip height plus 1% below the one above: 51 + 40 + 5.1 rounds
			// to 96 for Pic1. Each label is moved to follow its strip.
			Pic1.Top = (int)Math.Round(Pic0.Height + Pic0.Top + ClientSize.Height / 100d);
			LblPins1.Top = Pic1.Top;
			Pic1.Height = Pic0.Height;
			Pic2.Top = (int)Math.Round(Pic0.Height + Pic1.Top + ClientSize.Height / 100d);
			LblPins2.Top = Pic2.Top;
			Pic2.Height = Pic0.Height;
			Pic3.Top = (int)Math.Round(Pic0.Height + Pic2.Top + ClientSize.Height / 100d);
			LblPins3.Top = Pic3.Top;
			Pic3.Height = Pic0.Height;
			Pic4.Top = (int)Math.Round(Pic0.Height + Pic3.Top + ClientSize.Height / 100d);
			LblPins4.Top = Pic4.Top;
			Pic4.Height = Pic0.Height;
			Pic5.Top = (int)Math.Round(Pic0.Height + Pic4.Top + ClientSize.Height / 100d);
			LblPins5.Top = Pic5.Top;
			Pic5.Height = Pic0.Height;
			Pic6.Top = (int)Math.Round(Pic0.Height + Pic5.Top + ClientSize.Height / 100d);
			LblPins6.Top = Pic6.Top;
			Pic6.Height = Pic0.Height;
			Pic7.Top = (int)Math.Round(Pic0.Height + Pic6.Top + ClientSize.Height / 100d);
			LblPins7.Top = Pic7.Top;
			Pic7.Height = Pic0.Height;
			// MW, MH and PinMdl are read from Pic0 only, because the other strips were given the
			// same size above.
			MW = Pic0.ClientSize.Width;
			MH = Pic0.ClientSize.Height;
			// With MH 51 this is 34. The upper band runs from 17 to 34 and the lower band from 34
			// to the bottom.
			PinMdl = (int)Math.Round(MH / 1.5);
			Pic0.Refresh();
			Pic1.Refresh();
			Pic2.Refresh();
			Pic3.Refresh();
			Pic4.Refresh();
			Pic5.Refresh();
			Pic6.Refresh();
			Pic7.Refresh();
			PinCntrls[0] = Pic0;
			PinCntrls[1] = Pic1;
			PinCntrls[2] = Pic2;
			PinCntrls[3] = Pic3;
			PinCntrls[4] = Pic4;
			PinCntrls[5] = Pic5;
			PinCntrls[6] = Pic6;
			PinCntrls[7] = Pic7;
		}

		private void SignalStep_TextChanged(object sender, System.EventArgs e)
		{
			// The strips are redrawn only for a positive number. Painting reads this text for every
			// label and takes text that is no number as 0.
			if (Microsoft.VisualBasic.Information.IsNumeric(SignalStep.Text) && Conversions.ToSingle(SignalStep.Text) > 0f)
			{
				Pic0.Refresh();
				Pic1.Refresh();
				Pic2.Refresh();
				Pic3.Refresh();
				Pic4.Refresh();
				Pic5.Refresh();
				Pic6.Refresh();
				Pic7.Refresh();
			}
		}

		/// <summary>
		/// Both unit buttons repaint the strips. The unit also decides the scaling in save and
		/// load, which read RadioButton1.Checked at that time.
		/// </summary>
		private void RadioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			Pic0.Refresh();
			Pic1.Refresh();
			Pic2.Refresh();
			Pic3.Refresh();
			Pic4.Refresh();
			Pic5.Refresh();
			Pic6.Refresh();
			Pic7.Refresh();
			MeashTxt = "us";
		}

		private void RadioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			Pic0.Refresh();
			Pic1.Refresh();
			Pic2.Refresh();
			Pic3.Refresh();
			Pic4.Refresh();
			Pic5.Refresh();
			Pic6.Refresh();
			Pic7.Refresh();
			MeashTxt = "ms";
		}

		/// <summary>
		/// Draws one strip from scratch: background, selection shading, time labels and ticks, then
		/// the red trace. Column k spans Width / Value × k to Width / Value × (k + 1). With Width
		/// 768 and zoom 10, each column is 76.8 pixels, so column 3 runs from 230 to 307. The loop
		/// reads columns 0 to Value inclusive, which stays inside the 310-column arrays while Value
		/// does not exceed Maximum.
		/// </summary>
		public void RepaintPinSin(Control CntrlH, PaintEventArgs eH)
		{
			int MillX1, MillX2, TextEnd, i;
			System.Drawing.SolidBrush WhiteSmokeBrush, AliceBlueBrush, MidBlueBrush;
			int YMdL, YUp, YDown;
			System.Drawing.SolidBrush MyBrush;
			System.Drawing.Font MYFONT, PinMeash;
			System.Drawing.SizeF size = new System.Drawing.SizeF();

			MYFONT = new System.Drawing.Font("Arial Narrow", (float)(MW / 90d));
			MyBrush = new SolidBrush(System.Drawing.Color.DarkSlateGray);

			WhiteSmokeBrush = new System.Drawing.SolidBrush(System.Drawing.Color.WhiteSmoke);
			AliceBlueBrush = new System.Drawing.SolidBrush(System.Drawing.Color.AliceBlue);
			MidBlueBrush = new System.Drawing.SolidBrush(System.Drawing.Color.LightSteelBlue);
			
			// Top of the signal area: PinMdl less half of MH / 1.5, about MH / 3. For MH 51 this
			// is 34 - 17 = 17. Everything above it holds the step labels.
			YMdL = PinMdl - (int)Math.Round(MH / 1.5 / 2d);

			size = eH.Graphics.MeasureString(CntrlH.Name, MYFONT);

			// The background fill starts at YMdL with the full strip height; the part past the
			// bottom is clipped.
			eH.Graphics.FillRectangle(WhiteSmokeBrush, 0, YMdL, MW, MH);

			PinMeash = new System.Drawing.Font("Arial", (float)(MH / 10d));

			TextEnd = 0;
			// For MH 51, labels are drawn at y 1.3, long ticks start at 10 and short ones at 13.
			// The high level sits at YUp 22 and the low level at YDown 46.
			int YTextS = (int)Math.Round(MH / 4d);
			int YLineTS = (int)Math.Round(MH / 5d);
			YDown = (int)Math.Round(MH - MH / 10d);
			YUp = (int)Math.Round(PinMdl - MH / 1.5 / 2d + MH / 10d);
			// Pin index comes from the fourth character of the control name, so Pic3 gives 3. The
			// strips must keep names made of Pic plus one digit.
			int con = Conversions.ToInteger(CntrlH.Name.Substring(3, 1));

			for (i = 0; i <= HScrollBar1.Value; i++)
			{
				MillX1 = (int)Math.Round(CntrlH.Width / (double)HScrollBar1.Value * i);
				MillX2 = (int)Math.Round(CntrlH.Width / (double)HScrollBar1.Value * (i + 1));
				size = eH.Graphics.MeasureString(Conversions.ToString(i * Conversion.Val(SignalStep.Text)), PinMeash);
				// Selected columns get a light band over the label area and a darker one over the
				// signal area.
				if (SelectedArea[i, con] == 1)
				{
					eH.Graphics.FillRectangle(AliceBlueBrush, MillX1, YLineTS, MillX2 - MillX1, YMdL);
					eH.Graphics.FillRectangle(MidBlueBrush, MillX1, YMdL, MillX2 - MillX1, MH);
				}
				// A label is drawn, centered on the column's left edge, only when it starts right
				// of where the last drawn label ended; the first label is always drawn. Skipped
				// columns get a shorter tick so crowded labels never overlap. With step 50, the
				// labels read 0, 50, 100 and so on.
				if (TextEnd < MillX1 - size.Width / 2 | TextEnd == 0)
				{
					eH.Graphics.DrawString(Conversions.ToString(i * Conversion.Val(SignalStep.Text)), PinMeash, MyBrush, MillX1 - size.Width / 2, (float)(MH / 40d));
					TextEnd = (int)Math.Round(MillX1 - size.Width / 2 + size.Width);
					eH.Graphics.DrawLine(System.Drawing.Pens.LightGray, MillX1, YLineTS, MillX1, MH);
				}
				else
				{
					eH.Graphics.DrawLine(System.Drawing.Pens.LightGray, MillX1, YTextS, MillX1, MH);
				}
				// High is drawn at YUp and low at YDown. A vertical edge at the column's left
				// joins them when the previous column has the other level. Column 0 never gets an
				// edge.
				if (BitsSignal[i, con] == 1)
				{
					eH.Graphics.DrawLine(System.Drawing.Pens.Red, MillX1, YUp, MillX2, YUp);
					if (i != 0)
					{
						if (BitsSignal[i - 1, con] == 0)
						{
							eH.Graphics.DrawLine(System.Drawing.Pens.Red, MillX1, YUp, MillX1, YDown);
						}
					}
				}
				else
				{
					eH.Graphics.DrawLine(System.Drawing.Pens.Red, MillX1, YDown, MillX2, YDown);
					if (i != 0 && BitsSignal[i - 1, con] == 1)
					{
						eH.Graphics.DrawLine(System.Drawing.Pens.Red, MillX1, YUp, MillX1, YDown);
					}
				}
			}
			// Fonts and brushes are created on each paint and released here.
			MYFONT.Dispose();
			PinMeash.Dispose();
			MyBrush.Dispose();
			WhiteSmokeBrush.Dispose();
			AliceBlueBrush.Dispose();
			MidBlueBrush.Dispose();
		}

		/// <summary>
		/// All eight Paint handlers pass the strip itself, so RepaintPinSin works out the pin from
		/// its name.
		/// </summary>
		private void Pic0_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		private void Pic1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		private void Pic2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		private void Pic3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		private void Pic4_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		private void Pic5_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		private void Pic6_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		private void Pic7_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.RepaintPinSin((Control)sender, e);
		}

		/// <summary>
		/// Every strip's mouse move goes to ChangeCursor, which also performs the drag edits.
		/// </summary>
		private void Pic0_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		private void Pic1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		private void Pic2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		private void Pic3_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		private void Pic4_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		private void Pic5_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		private void Pic6_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		private void Pic7_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ChangeCursor((Control)sender, e);
		}

		/// <summary>
		/// Moving over the form itself, outside any strip, resets the cursor and clears the time
		/// readout.
		/// </summary>
		private void MainFrm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Cursor = System.Windows.Forms.Cursors.Default;
			StatusBar1.Panels[0].Text = "";
		}

		/// <summary>
		/// Maps the mouse to a column and a band, shows that column's time, and sets the cursor and
		/// ChPinValue. It also applies an edit while the left button is held, so dragging paints
		/// across columns. With Width 768 and zoom 10, X = 250 gives 250 / 76.8 = 3.26, which is
		/// column 3, shown as 150us for a step of 50.
		/// </summary>
		public void ChangeCursor(Control CntrlH, System.Windows.Forms.MouseEventArgs eH)
		{
			ChPin = (int)Math.Round(Conversion.Int(eH.X / ((double)CntrlH.Width / (double)HScrollBar1.Value)));
			// Dragging left of the control gives negative X, so the column is held at 0; dragging
			// past its right edge is held at the last stored column.
			if (ChPin < 0) ChPin = 0;
			if (ChPin > HScrollBar1.Maximum) ChPin = HScrollBar1.Maximum;
			StatusBar1.Panels[0].Text = Conversions.ToString(ChPin * Conversion.Val(SignalStep.Text)) + MeashTxt;

			// The upper band (PinMdl - MH/3, PinMdl) means high; for MH 51 that is 17 < Y < 34.
			// The lower band, 34 to 50, means low. Anything else, including the label area above,
			// edits the selection.
			if (eH.Y < PinMdl & eH.Y > PinMdl - MH / 3d)
			{
				Cursor = System.Windows.Forms.Cursors.PanNorth;
				ChPinValue = 1;
				if (eH.Button == System.Windows.Forms.MouseButtons.Left) ChangePinValue(CntrlH, eH);
			}
			else if (eH.Y >= PinMdl & eH.Y < PinMdl + MH / 3d)
			{
				Cursor = System.Windows.Forms.Cursors.PanSouth;
				ChPinValue = 0;
				if (eH.Button == System.Windows.Forms.MouseButtons.Left) ChangePinValue(CntrlH, eH);
			}
			else
			{
				Cursor = System.Windows.Forms.Cursors.Arrow;
				// 3 is the selection-mode value that ChangePinValue checks for.
				ChPinValue = 3;
				if (eH.Button == System.Windows.Forms.MouseButtons.Left) ChangePinValue(CntrlH, eH);
			}
		}

		/// <summary>
		/// Writes one cell at [ChPin, ClickedPin], using the ChPin and ChPinValue left by the last
		/// ChangeCursor call. A mouse down does not recompute them, so it relies on the move that
		/// brought the pointer there. Only the left button edits, so a right press just sets
		/// ClickedPin for the context menu. Selection changes also set IsFileEdited.
		/// </summary>
		public void ChangePinValue(Control CntrlH, System.Windows.Forms.MouseEventArgs eH)
		{
			if (eH.Button == System.Windows.Forms.MouseButtons.Left)
			{
				switch (ChPinValue)
				{
					case 0:
						BitsSignal[ChPin, ClickedPin] = 0;
						break;
					case 1:
						BitsSignal[ChPin, ClickedPin] = 1;
						break;
					case 3:
						SelectedArea[ChPin, ClickedPin] = SelCurAction;
						break;
					default:
						break;
				}
				CntrlH.Refresh();
				IsFileEdited = true;
			}
		}

		/// <summary>
		/// Runs on mouse down before ChangePinValue. It records which pin was pressed, and decides
		/// from the pressed column's current flag whether the drag that follows selects or clears.
		/// </summary>
		public void SelectorUnselect(Control CntrlH)
		{
			ClickedPin = Conversions.ToInteger(CntrlH.Name.Substring(3, 1));
			if (SelectedArea[ChPin, ClickedPin] == 0)
			{
				SelCurAction = 1;
			}
			else
			{
				SelCurAction = 0;
			}
		}

		/// <summary>
		/// Order matters here: SelectorUnselect must set ClickedPin and SelCurAction before
		/// ChangePinValue writes with them.
		/// </summary>
		private void Pic0_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		private void Pic1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		private void Pic2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		private void Pic3_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		private void Pic4_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		private void Pic5_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		private void Pic6_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		private void Pic7_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.SelectorUnselect((Control)sender);
			this.ChangePinValue((Control)sender, e);
		}

		/// <summary>
		/// Sets the pressed pin low for every stored column, not only the visible ones.
		/// </summary>
		private void MenuItem1_Click(object sender, System.EventArgs e)
		{
			int i;
			for (i = 0; i <= HScrollBar1.Maximum; i++)
			{
				BitsSignal[i, ClickedPin] = 0;
			}
			IsFileEdited = true;
			PinCntrls[ClickedPin].Refresh();
		}

		private void MenuItem2_Click(object sender, System.EventArgs e)
		{
			int i;
			for (i = 0; i <= HScrollBar1.Maximum; i++)
			{
				BitsSignal[i, ClickedPin] = 1;
			}
			IsFileEdited = true;
			PinCntrls[ClickedPin].Refresh();
		}

		private void MenuItem3_Click(object sender, System.EventArgs e)
		{
			int i;
			for (i = 0; i <= HScrollBar1.Maximum; i++)
			{
				// XOR with 1 flips 0 to 1 and 1 to 0.
				BitsSignal[i, ClickedPin] = BitsSignal[i, ClickedPin] ^ 1;
			}
			IsFileEdited = true;
			PinCntrls[ClickedPin].Refresh();
		}

		/// <summary>
		/// Selection is not saved, so clearing it leaves IsFileEdited unchanged.
		/// </summary>
		private void MenuItem4_Click(object sender, System.EventArgs e)
		{
			int i;
			for (i = 0; i <= HScrollBar1.Maximum; i++)
			{
				SelectedArea[i, ClickedPin] = 0;
			}
			PinCntrls[ClickedPin].Refresh();
		}

		/// <summary>
		/// Flips only the selected columns and clears their selection in the same pass, so
		/// repeating it does nothing until a new selection is made.
		/// </summary>
		private void MenuItem5_Click(object sender, System.EventArgs e)
		{
			int i;
			for (i = 0; i <= HScrollBar1.Maximum; i++)
			{
				if (SelectedArea[i, ClickedPin] == 1)
				{
					BitsSignal[i, ClickedPin] = BitsSignal[i, ClickedPin] ^ 1;
					SelectedArea[i, ClickedPin] = 0;
				}
			}
			IsFileEdited = true;
			PinCntrls[ClickedPin].Refresh();
		}

		/// <summary>
		/// Shows the dialog only when no file name is known yet, and cancelling it writes nothing.
		/// Once Save As or Load has set a name, it writes straight to that file.
		/// </summary>
		private void MenuItem10_Click(object sender, System.EventArgs e)
		{
			if (SaveFileSTI.FileName == "" && SaveFileSTI.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}
			SaveCurrentFile();
		}

		/// <summary>
		/// Every 2000 ms, appends one asterisk to the title while there are unsaved edits, and
		/// clears the status message. The EndsWith check keeps it to one asterisk. Saving resets
		/// the title without it.
		/// </summary>
		private void Timer1_Tick(object sender, System.EventArgs e)
		{
			if (IsFileEdited && !Text.EndsWith("*"))
			{
				Text = Text + "*";
				StatusBar1.Panels[1].Text = "";
			}
		}

		/// <summary>
		/// Writes the file as text lines of nine decimal digits, ':', two hex digits and CR LF.
		/// Signal records come first, one per change of the packed port byte. Then come parameter
		/// records 999999994 to 999999998 and the end record 999999999:FF, which LoadFileToArray
		/// and GetParamsFromFile read back in that order.
		/// </summary>
		public void SaveCurrentFile()
		{
			int binval;
			string hextemp;
			double DPS;
			System.IO.Stream myStream;
			byte mytempval, tmpval;
			tmpval = 0;

			myStream = SaveFileSTI.OpenFile();

			// DoEvents lets the status bar show the message before the write loop starts.
			StatusBar1.Panels[1].Text = "Saving...";
			System.Windows.Forms.Application.DoEvents();

			string str;
			try
			{
				// If the speed text does not parse, the decimal separator is swapped and parsing
				// is tried again. This lets "8,000" and "8.000" both be read under either culture
				// setting; thousands separators are not accepted, so the other culture's decimal
				// point fails here rather than making the clock 1000 times larger.
				DPS = Double.Parse(MCUSpeed.Text, System.Globalization.NumberStyles.Float);
			}
			catch (System.SystemException)
			{
				// IndexOf + 1 is nonzero when a comma is present, so "8,000" becomes "8.000";
				// otherwise dots become commas.
				if (MCUSpeed.Text.IndexOf(',') + 1 != 0)
				{
					DPS = Conversions.ToDouble(Strings.Replace(MCUSpeed.Text, ",", ".", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary));
				}
				else
				{
					DPS = Conversions.ToDouble(Strings.Replace(MCUSpeed.Text, ".", ",", 1, -1, Microsoft.VisualBasic.CompareMethod.Binary));
				}
			}

			if (myStream != null)
			{
				for (i = 0; i<=HScrollBar1.Maximum; i++)
				{
					binval = 1;
					mytempval = 0;
					for (i1 = 0; i1 <= 7; i1++)
					{
						// Pin k is bit k, so pins 0 and 2 high give 1 + 4 = 5, written as 05.
						mytempval = (byte)(mytempval + BitsSignal[i, i1] * binval);
						binval = binval * 2;
					}
					// Only changes are written. tmpval starts at 0, so leading all-low columns
					// produce no record.
					if (mytempval != tmpval)
					{
						if (RadioButton1.Checked)
						{
							// Cycle count = column × step × MHz. Column 3 with step 50 us at 8 MHz
							// gives 1200, written as 000001200:05. For ms the product is
							// multiplied by 1000.
							binval = (int)Math.Round(i * Conversions.ToDouble(SignalStep.Text) * DPS);
						}
						else
						{
							binval = (int)Math.Round(i * Conversions.ToDouble(SignalStep.Text) * DPS * 1000);
						}
						// Column 0 is written as time 1, and loading rounds 1 cycle back to column
						// 0.
						if (binval == 0) binval = 1;
						// Pads to nine digits by prefixing eight zeros and keeping the last nine
						// characters.
						str = Strings.Right("00000000" + binval.ToString(), 9);
						for (i1 = 0; i1 <= 8; i1++)
						{
							myStream.WriteByte((byte)Strings.Asc(str[i1]));
						}
						hextemp = Strings.Right("0" + Conversion.Hex(mytempval), 2);
						// 58 is ':', and 13 and 10 end the line.
						myStream.WriteByte(58);
						myStream.WriteByte((byte)Strings.Asc(hextemp[0]));
						myStream.WriteByte((byte)Strings.Asc(hextemp[1]));
						myStream.WriteByte(13);
						myStream.WriteByte(10);
						tmpval = (byte)mytempval;
					}
				}
				// MCU speed in kHz, split into bytes. 8 MHz is 8000 = 0x1F40, so this record holds
				// 40 and the next holds 1F.
				str = "999999994:" + Strings.Right("0" + Conversion.Hex((object)(DPS * 1000 - Conversion.Int(DPS * 1000 / 256) * 256)), 2);
				for (i1 = 0; i1 <= str.Length - 1; i1++)
				{
					myStream.WriteByte((byte)Strings.Asc(str[i1]));
				}
				myStream.WriteByte(13);
				myStream.WriteByte(10);

				str = "999999995:" + Strings.Right("0" + Conversion.Hex((object)Conversion.Int(DPS * 1000 / 256)), 2);
				for (i1 = 0; i1 <= str.Length - 1; i1++)
				{
					myStream.WriteByte((byte)Strings.Asc(str[i1]));
				}
				myStream.WriteByte(13);
				myStream.WriteByte(10);

				// The display step is split the same way: 50 gives 32 here, and its high byte goes
				// in the next record.
				str = "999999996:" + Strings.Right("0" + Conversion.Hex((object)(Conversions.ToDouble(SignalStep.Text) - Conversion.Int(Conversions.ToDouble(SignalStep.Text) / 256) * 256)), 2);
				for (i1 = 0; i1 <= str.Length - 1; i1++)
				{
					myStream.WriteByte((byte)Strings.Asc(str[i1]));
				}
				myStream.WriteByte(13);
				myStream.WriteByte(10);

				str = "999999997:" + Strings.Right("0" + Conversion.Hex((object)Conversion.Int(Conversions.ToInteger(SignalStep.Text) / 256d).ToString()), 2);
				for (i1 = 0; i1 <= str.Length - 1; i1++)
				{
					myStream.WriteByte((byte)Strings.Asc(str[i1]));
				}
				myStream.WriteByte(13);
				myStream.WriteByte(10);

				// Unit flag: 10 for us and 00 for ms. GetParamsFromFile looks only at its first
				// character.
				str = "999999998:" + Interaction.IIf(RadioButton1.Checked, "10", "00");
				for (i1 = 0; i1 <= str.Length - 1; i1++)
				{
					myStream.WriteByte((byte)Strings.Asc(str[i1]));
				}
				myStream.WriteByte(13);
				myStream.WriteByte(10);

				// End record: twelve characters are written, then CR LF.
				str = "999999999:FF";
				for (i1 = 0; i1 <= 11; i1++)
				{
					myStream.WriteByte((byte)Strings.Asc(str[i1]));
				}
				myStream.WriteByte(13);
				myStream.WriteByte(10);

				myStream.Close();
				IsFileEdited = false;
				// The title now shows the file name without the asterisk, and the cleared flag
				// stops Timer1_Tick from adding it back.
				Text = "Stimuli for AVR Studio - " + SaveFileSTI.FileName;
				StatusBar1.Panels[1].Text = "Saved!";
				System.Windows.Forms.Application.DoEvents();
			}
			else
			{
				Interaction.MsgBox("not ok", Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
			}
		}

		private void MenuItem8_Click(object sender, System.EventArgs e)
		{
			// The same about form instance is shown each time.
			MyAboutFrm.Show();
		}

		private void MenuItem13_Click(object sender, System.EventArgs e)
		{
			// Ends the application at once through the Visual Basic runtime.
			ProjectData.EndApp();
		}

		/// <summary>
		/// The Donate panel is owner-drawn. Instead of painting text, this handler centers
		/// DonateLbl over the panel's bounds, offset by the status bar's position on the form, so
		/// the link follows the panel when the form resizes.
		/// </summary>
		private void StatusBar1_DrawItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			DonateLbl.Left = (int)Math.Round(StatusBar1.Left + sbdevent.Bounds.Left + sbdevent.Bounds.Width / 2d - DonateLbl.Width / 2d);
			DonateLbl.Top = (int)Math.Round(StatusBar1.Top + sbdevent.Bounds.Top + sbdevent.Bounds.Height / 2d - DonateLbl.Height / 2d);
		}

		/// <summary>
		/// Reads the signal records into LoadedFile, then the parameter records if they are
		/// present, and rebuilds BitsSignal for every column. A record sets all eight pins at the
		/// column its cycle count maps to, and each column without a record copies the one before
		/// it.
		/// </summary>
		public void LoadFileToArray()
		{
			LoadedFile = new double[HScrollBar1.Maximum + 1, 2];
			int a, b, i, currDivPos, binval;
			System.IO.Stream myStream;
			string str;
			myStream = OpenFileSTI.OpenFile();
			StatusBar1.Panels[1].Text = "Loading...";
			System.Windows.Forms.Application.DoEvents();
			currDivPos = 0;
			do
			{
				str = "";
				do
				{
					b = myStream.ReadByte();
					// Reading stops at ':' (58), or at the end of the stream (-1).
					if (b == 58 | b < 0) break;
					// Characters at or below space are dropped, so the CR LF ending the previous
					// line never becomes part of the number.
					if (b > 32) str += Strings.Chr(b).ToString();
				} while (true);
				// When 999999994 is reached, five parameter records follow. When 999999999 or the
				// end of the stream is reached, the file has no parameters and the current text
				// box values are used.
				if (str == "999999999" | str == "999999994" | b < 0) break;
				LoadedFile[currDivPos, 0] = Conversions.ToDouble(str);
				str = "";
				// The two characters right after ':' are the hex byte, read as a Visual Basic hex
				// literal: "&H05" is 5.
				b = myStream.ReadByte();
				str += Strings.Chr(b).ToString();
				b = myStream.ReadByte();
				str += Strings.Chr(b).ToString();
				LoadedFile[currDivPos,1] = Conversions.ToDouble("&H" + str);
				currDivPos++;
			} while (true);
			// Parameters are read only when the loop stopped at 999999994. The stream is then
			// positioned just after that record's ':'.
			if (str == "999999999" | b < 0)
			{
			}
			else
			{
				GetParamsFromFile(myStream);
			}
			myStream.Close();
			StatusBar1.Panels[1].Text = "Analyzing...";
			System.Windows.Forms.Application.DoEvents();
			currDivPos = 0;
			if (RadioButton1.Checked)
			{
				// Column = cycles / MHz / step, so 1200 / 8 / 50 = 3. The text boxes may have just
				// been set from the file's parameters, so the file's own speed and step are used
				// when present.
				i = (int)Math.Round(LoadedFile[currDivPos,0] / Conversions.ToDouble(MCUSpeed.Text) / Conversions.ToDouble(SignalStep.Text));
			}
			else
			{
				i = (int)Math.Round(LoadedFile[currDivPos,0] / Conversions.ToDouble(MCUSpeed.Text) / Conversions.ToDouble(SignalStep.Text) / 1000);
			}
			// Every column of BitsSignal is rewritten, so nothing from the previous signal
			// survives; SelectedArea is left as it was.
			for (a = 0; a<=HScrollBar1.Maximum; a++)
			{
				// Unused rows of LoadedFile stay 0 and map to column 0. Once the records run out,
				// no later column matches, and the rest hold the last level.
				if (a == i)
				{
					binval = 1;
					b = 0;
					do
					{
						// Bit k of the byte becomes pin k, the reverse of the packing in
						// SaveCurrentFile.
						BitsSignal[i, b] = (int)Interaction.IIf(((long)Math.Round(LoadedFile[currDivPos,1]) & binval) > 0, 1, 0);
						binval = binval + binval;
						b++;
					} while (b <= 7);
					currDivPos++;
					if (RadioButton1.Checked)
					{
						i = (int)Math.Round(LoadedFile[currDivPos,0] / Conversions.ToDouble(MCUSpeed.Text) / Conversions.ToDouble(SignalStep.Text));
					}
					else
					{
						i = (int)Math.Round(LoadedFile[currDivPos,0] / Conversions.ToDouble(MCUSpeed.Text) / Conversions.ToDouble(SignalStep.Text) / 1000);
					}
					// Zoom follows the loaded data: it is set to show 10 columns past this change,
					// at least Minimum and at most Maximum. A last change at column 42 leaves the
					// zoom at 52.
					HScrollBar1.Value = Math.Min((int)(Interaction.IIf(a + 10 > HScrollBar1.Minimum, a + 10, HScrollBar1.Minimum)), HScrollBar1.Maximum);
				}
				else
				{
					binval = 1;
					b = 0;
					do
					{
						if (a > 0)
						{
							BitsSignal[a, b] = BitsSignal[a - 1, b];
						}
						else
						{
							// Before the first change all pins are low.
							BitsSignal[a, b] = 0;
						}
						binval = binval + binval;
						b++;
					} while (b <= 7);
				}
			}
			Pic0.Refresh();
			Pic1.Refresh();
			Pic2.Refresh();
			Pic3.Refresh();
			Pic4.Refresh();
			Pic5.Refresh();
			Pic6.Refresh();
			Pic7.Refresh();
			StatusBar1.Panels[1].Text = "Loaded!";
		}

		/// <summary>
		/// Reads the five parameter records that follow 999999994, with the stream starting just
		/// after its ':'. Each value is two hex characters, and low and high bytes combine as low +
		/// high × 256. Setting the text boxes and radio buttons raises their change handlers, which
		/// repaint the strips.
		/// </summary>
		public void GetParamsFromFile(System.IO.Stream myStreamG)
		{
			long tmpx;
			string tmptxt;
			tmptxt = Strings.Chr(myStreamG.ReadByte()).ToString();
			tmptxt = "&H" + tmptxt + Strings.Chr(myStreamG.ReadByte());
			tmpx = Conversions.ToLong(tmptxt);
			// Each empty loop skips to the next ':' so the next two characters read are that
			// record's value. It also ends at the end of the stream.
			do { //avr speed
			} while (myStreamG.ReadByte() != 58 && myStreamG.Position < myStreamG.Length);
			tmptxt = Strings.Chr(myStreamG.ReadByte()).ToString();
			tmptxt = "&H" + tmptxt + Strings.Chr(myStreamG.ReadByte());
			tmpx = tmpx + Conversions.ToLong(tmptxt) * 256;
			// Converts kHz back to MHz with three decimals: 0x1F40 = 8000 gives 8.000, using the
			// current culture's decimal separator.
			MCUSpeed.Text = Strings.Format(tmpx / 1000d, "#.000");
			do {
			} while (myStreamG.ReadByte() != 58 && myStreamG.Position < myStreamG.Length);
			tmptxt = Strings.Chr(myStreamG.ReadByte()).ToString();
			tmptxt = "&H" + tmptxt + Strings.Chr(myStreamG.ReadByte());
			tmpx = Conversions.ToLong(tmptxt);
			do {
			} while (myStreamG.ReadByte() != 58 && myStreamG.Position < myStreamG.Length);
			tmptxt = Strings.Chr(myStreamG.ReadByte()).ToString();
			tmptxt = "&H" + tmptxt + Strings.Chr(myStreamG.ReadByte());
			tmpx = tmpx + Conversions.ToLong(tmptxt) * 256;
			SignalStep.Text = tmpx.ToString();
			do {
			} while (myStreamG.ReadByte() != 58 && myStreamG.Position < myStreamG.Length);
			tmptxt = Strings.Chr(myStreamG.ReadByte()).ToString();
			// Only the first character of the unit record matters: 1 means us, and anything else
			// means ms.
			if (tmptxt == "1")
			{
				RadioButton1.Checked = true;
			}
			else
			{
				RadioButton2.Checked = true;
			}
		}

		private void MenuItem9_Click(object sender, System.EventArgs e)
		{
			// Cancelling leaves the current signal untouched.
			if (OpenFileSTI.ShowDialog() != DialogResult.OK)
				return;
			LoadFileToArray();
			// Save writes back to the file that was loaded.
			SaveFileSTI.FileName = OpenFileSTI.FileName;
		}
		
		private void DonateLbl_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Marks the link visited and opens the donation page through the shell's default
			// handler.
			DonateLbl.Links[DonateLbl.Links.IndexOf(e.Link)].Visited = true;
			System.Diagnostics.Process.Start("http://www.software.example/Donate.htm");
		}

		private void SaveFileSTI_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		private void MenuItem6_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Save As always asks for a name. The chosen name stays in SaveFileSTI, so later plain
		/// saves reuse it.
		/// </summary>
		private void MenuItem11_Click(object sender, System.EventArgs e)
		{
			if (SaveFileSTI.ShowDialog() != DialogResult.OK)
				return;
			SaveCurrentFile();
		}

	}
}

/*
 * Builds and runs one wizard page for each XML module description in the wizard directory. init
 * loads the module file and builds a tab: a left panel of configuration controls, and a right tab
 * set with a generated-output preview, one editable page per template file, and the raw module
 * XML. Every control change goes through onChanged. It updates the CPU state shared on MainForm,
 * copies values to dependent and bound items, and then regenerates the preview with updateOutput.
 * GetString resolves item values by name, and generate writes the .c and .h results to a
 * directory. init must run before the other members, because it creates splitContainer and fills
 * files and mod.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace AvrWiz
{
	public class Module
	{
		/// <summary>
		/// Carries an item's "source" and "bind" attributes inside a control's Tag. A missing
		/// attribute becomes an empty string, so readers can compare it without a null check.
		/// </summary>
		class ControlTag {
			public string source, bind;
			public ControlTag(XmlNode item) {
				source = item.Attributes["source"] == null ? "" : item.Attributes["source"].InnerText;
				bind = item.Attributes["bind"] == null ? "" : item.Attributes["bind"].InnerText;
			}
		}

		public void generate(string directory) {
			if(genEnabled) {
				XmlNodeList files = mod.SelectNodes("/module/file");
				foreach (XmlNode file in files) {
					try {
						String name = file.Attributes["name"].InnerText;
						if (name.EndsWith(".c") || name.EndsWith(".h")) {
							string newCode = form.executeModule(name);
							name = directory + "\\" + name ;
							Directory.CreateDirectory(Path.GetDirectoryName(name));
							File.WriteAllText(name, newCode + "\r\n");
						}
					} catch (Exception ex) {
						MessageBox.Show(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// The parsed module description, loaded by init and queried again later by generate and
		/// onChanged. Edits to the file take effect here only after init runs again.
		/// </summary>
		XmlDocument mod = new XmlDocument();

		/// <summary>
		/// Template file names in document order. updateOutput previews only the first one.
		/// </summary>
		public List<string> files = new List<string>();
		private List<Control> controls = new List<Control>();

		private MainForm form;
		/// <summary>
		/// Set from the module's generate attribute. init does not reset it, so a reloaded module
		/// without the attribute keeps the earlier value.
		/// </summary>
		public bool genEnabled;
		/// <summary>
		/// Text of the module's init attribute, or empty if it has never been given.
		/// </summary>
		public string genInitFunction = "";

		public TabPage tab;
		private SplitContainer splitContainer;
		private TabControl tabControl;
		private TabPage tabPageOutput;
		private RichTextBox output;
		private TabPage tabPageModule;
		private RichTextBox module;

		public string name;
	  private TabControl parent;

		/// <summary>
		/// Only stores references. No controls exist until init is called, and the methods that
		/// walk splitContainer need that first.
		/// </summary>
		public Module(MainForm form, string name, TabControl parent) {
			this.name = name;
			this.parent = parent;
			this.form = form;
		}

		/// <summary>
		/// True while init rebuilds the page. updateOutput, which each onConfigChange overload
		/// calls as controls are created, then returns early instead of running the template
		/// against a half-built control set.
		/// </summary>
		bool inInit = false;
		/// <summary>
		/// May run many times; module_LostFocus calls it after the XML is saved. The outer tab page
		/// is created once and added to parent, while everything inside it is discarded and rebuilt
		/// from the freshly loaded file.
		/// </summary>
		public void init() {
			inInit = true;
			files.Clear();
			controls.Clear();

			// module tab (one per module)
			if (tab == null)
			{
				this.tab = new System.Windows.Forms.TabPage();
				this.tab.Text = name;
				this.tab.Location = new System.Drawing.Point(4, 22);
				this.tab.Size = new System.Drawing.Size(100, 100);
				this.tab.Name = "module_tab_" + name;
				this.tab.TabIndex = 0;
				this.tab.UseVisualStyleBackColor = true;
				
				parent.Controls.Add(this.tab);
			}
			foreach (Control c in this.tab.Controls)
				this.tab.Controls.Remove(c);
			this.tab.Controls.Clear();
			// Nulling these makes every "== null" test below true, so each inner control is
			// recreated on every call.
			tabControl = null;
			tabPageOutput = null;
			output = null;
			tabPageModule = null;
			module = null;
			// module split container (one per module)
			if (tabControl == null)
			{
				this.splitContainer = new System.Windows.Forms.SplitContainer();
				this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
				this.splitContainer.Location = new System.Drawing.Point(0, 0);
				this.splitContainer.Name = "splitContainer";
				this.splitContainer.Size = new System.Drawing.Size(884, 647);
				this.splitContainer.Panel1MinSize = 200;
				this.splitContainer.SplitterDistance = 250;
				this.splitContainer.TabIndex = 0;
				this.tab.Controls.Add(this.splitContainer);
			}

			// module tab control (one per module)
			if (tabControl == null)
			{
				this.tabControl = new System.Windows.Forms.TabControl();
				this.tab.Controls.Add(this.tabControl);
				// A WinForms control has a single parent, so this Add moves tabControl out of the
				// tab's collection and into the right-hand splitter panel.
				this.splitContainer.Panel2.Controls.Add(this.tabControl);
				this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
				this.tabControl.Location = new System.Drawing.Point(200, 3);
				this.tabControl.Size = new System.Drawing.Size(640, 640);
				this.tabControl.Name = "tabControl";
				this.tabControl.SelectedIndex = 0;
				this.tabControl.TabIndex = 11;
				// Selecting the output page regenerates the preview, so it reflects edits made on
				// the other pages.
				this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			}

			// output tab (one per module)
			if (tabPageOutput == null)
			{
				this.tabPageOutput = new System.Windows.Forms.TabPage();
				this.tabControl.Controls.Add(this.tabPageOutput);
				this.tabPageOutput.Dock = System.Windows.Forms.DockStyle.Fill;
				this.tabPageOutput.Location = new System.Drawing.Point(4, 22);
				this.tabPageOutput.Name = "tabPageOutput";
				this.tabPageOutput.Padding = new System.Windows.Forms.Padding(3);
				this.tabPageOutput.Size = new System.Drawing.Size(884, 647);
				this.tabPageOutput.TabIndex = 0;
				this.tabPageOutput.Text = "output";
				this.tabPageOutput.UseVisualStyleBackColor = true;
			}

			// output text box (one per module)
			if (output == null)
			{
				this.output = new System.Windows.Forms.RichTextBox();
				this.tabPageOutput.Controls.Add(this.output);
				this.output.Dock = System.Windows.Forms.DockStyle.Fill;
				this.output.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.output.Location = new System.Drawing.Point(230, 0);
				this.output.Name = "module_output_" + name ;
				this.output.ReadOnly = true;
				this.output.Size = new System.Drawing.Size(100, 100);
				this.output.TabIndex = 0;
				this.output.Text = "";
				this.output.ScrollBars = RichTextBoxScrollBars.Both;
				this.output.BackColor = SystemColors.Window;
			}

			// input tabs (one per file)
			// controls (one per control)
			try
			{
				// Any exception while loading or building controls jumps to the catch below and is
				// shown in a message box. Controls added before the failure stay in place.
				mod.Load(MainForm.wizDir + "\\"+ name + ".module");
				// Vertical position of the next control in the left panel. Each visible item
				// advances it by 23, plus an extra height for the composite kinds.
				int y = 3;
				XmlNode n = mod.SelectSingleNode("/module/@generate");
				if (n != null) {
					// The comparison ignores case, so "True" and "TRUE" also enable generation.
					this.genEnabled = n.InnerText.ToLower() == "true";
				}
				XmlNode init = mod.SelectSingleNode("/module/@init");
				if (init != null) {
					this.genInitFunction = init.InnerText;
				}
				XmlNodeList moduleFiles = mod.SelectNodes("/module/file");
				foreach (XmlNode f in moduleFiles) {
					String fname = f.Attributes["name"].InnerText;
					files.Add(fname);

					// One page per file element, titled with the file name. input_LostFocus uses
					// this title as the key of the compiled template to drop.
					TabPage tabPageInput = new System.Windows.Forms.TabPage();
					this.tabControl.Controls.Add(tabPageInput);
					tabPageInput.Dock = System.Windows.Forms.DockStyle.Fill;
					tabPageInput.Location = new System.Drawing.Point(4, 22);
					tabPageInput.Name = "tabPageInput";
					tabPageInput.Size = new System.Drawing.Size(884, 647);
					tabPageInput.TabIndex = 0;
					tabPageInput.Text = fname;
					tabPageInput.UseVisualStyleBackColor = true;

					RichTextBox input = new System.Windows.Forms.RichTextBox();
					tabPageInput.Controls.Add(input);
					input.Dock = System.Windows.Forms.DockStyle.Fill;
					input.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
					input.Location = new System.Drawing.Point(230, 0);
					input.Name = "module_input_" + name ;
					input.Size = new System.Drawing.Size(100, 100);
					input.TabIndex = 0;
					input.TabStop = false;
					try
					{
						// A file that is missing or unreadable shows as empty. The path is kept in
						// Tag, and leaving the box saves the text back to that path; an existing
						// file that could not be read is not tied to the box, so it is not emptied.
						input.Text = File.ReadAllText(MainForm.wizDir + "\\"+ fname);
					}
					catch (Exception)
					{
						input.Text = "";
						if (File.Exists(MainForm.wizDir + "\\"+ fname))
							continue;
					}
					input.Tag = MainForm.wizDir + "\\"+ fname;
					input.ScrollBars = RichTextBoxScrollBars.Both;
					// Leaving the box writes its text to the path held in Tag.
					input.LostFocus += new System.EventHandler(this.input_LostFocus);
				}
				XmlNodeList items = mod.SelectNodes("/module/item");
				foreach (XmlNode item in items) {
					String itemName = item.Attributes["name"].InnerText;
					// Items with mode "hidden" do not advance y, so the next item takes their
					// slot.
					String mode = item.Attributes["mode"] == null ? "" : item.Attributes["mode"].InnerText;
					// Only the three plain kinds get a label, placed at x 140, to the right of
					// their 130-pixel-wide control at x 3.
					bool showLabel = false;
					switch (item.Attributes["type"].InnerText) {
						case "TextBox": showLabel = true; break;
						case "CheckBox": showLabel = true; break;
						case "DropDownList": showLabel = true; break;
					}
					if (showLabel) {
						Label label = new System.Windows.Forms.Label();
						label.AutoSize = true;
						label.Location = new System.Drawing.Point(140, y);
						label.Name = "lbl";
						label.Size = new System.Drawing.Size(25, 13);
						label.TabIndex = 1;
						label.Text = itemName;
						this.splitContainer.Panel1.Controls.Add(label);
					}
					switch (item.Attributes["type"].InnerText) {
						case "Timer":
							// A visible timer advances y by 90 here and by 23 at the end of the
							// loop, 113 in all. A USART takes 183 and an IRQ takes 222.
							TimerControl timer = new TimerControl(form);
							setMode(timer, item);
							this.splitContainer.Panel1.Controls.Add(timer);
							timer.Location = new System.Drawing.Point(3, y);
							timer.Name = "MODCTRL_timer_" + itemName;
							timer.Size = new System.Drawing.Size(154, 110);
							timer.TabIndex = 1;
							if (mode != "hidden") y += 90;
							// Timer and USART items need a value attribute that parses as an
							// integer. Otherwise the exception ends the loading of all later
							// items.
							timer.num =  Convert.ToInt32(item.Attributes["value"].InnerText);
							if (item.Attributes["tip"] != null)
								form.toolTip1.SetToolTip(timer, item.Attributes["tip"].InnerText.Replace("\\n", "\n"));
							timer.OnChanged += this.onChanged;
							break;
						case "USART":
							USARTControl usart = new USARTControl(form);
							setMode(usart, item);
							this.splitContainer.Panel1.Controls.Add(usart);
							usart.Location = new System.Drawing.Point(3, y);
							usart.Name = "MODCTRL_usart_" + itemName;
							usart.Size = new System.Drawing.Size(154, 180);
							usart.TabIndex = 1;
							if (mode != "hidden") y += 160;
							usart.num =  Convert.ToInt32(item.Attributes["value"].InnerText);
							if (item.Attributes["tip"] != null)
								form.toolTip1.SetToolTip(usart, item.Attributes["tip"].InnerText.Replace("\\n", "\n"));
							usart.OnChanged += this.onChanged;
							break;
						case "IRQ":
							IRQControl irq = new IRQControl(form);
							setMode(irq, item);
							this.splitContainer.Panel1.Controls.Add(irq);
							irq.Location = new System.Drawing.Point(3, y);
							irq.Name = "MODCTRL_irq_" + itemName;
							irq.Size = new System.Drawing.Size(154, 110);
							irq.TabIndex = 1;
							if (mode != "hidden") y += 199;
							if (item.Attributes["tip"] != null)
								form.toolTip1.SetToolTip(irq, item.Attributes["tip"].InnerText.Replace("\\n", "\n"));
							irq.OnChanged += this.onChanged;
							break;
						// Tag is set before onConfigChange so the overload can read the source. A
						// ":mhz" source replaces the value attribute with the CPU speed, another
						// ":" source empties the box, and boxes without a ":" source keep the
						// value.
						case "TextBox":
							TextBox textBox = new System.Windows.Forms.TextBox();
							setMode(textBox, item);
							textBox.Location = new System.Drawing.Point(3, y);
							textBox.Name = "MODCTRL_tbx_" + itemName;
							textBox.Size = new System.Drawing.Size(130, 20);
							textBox.TabIndex = 1;
							textBox.Text = item.Attributes["value"].InnerText;
							if (item.Attributes["tip"] != null)
								form.toolTip1.SetToolTip(textBox, item.Attributes["tip"].InnerText.Replace("\\n", "\n"));
							textBox.TextChanged += this.onChanged;
							this.splitContainer.Panel1.Controls.Add(textBox);
							textBox.Tag = new ControlTag(item);
							onConfigChange(textBox, item.Attributes["value"].InnerText);
							break;
						case "CheckBox":
							CheckBox checkBox = new System.Windows.Forms.CheckBox();
							setMode(checkBox, item);
							checkBox.Location = new System.Drawing.Point(3, y);
							checkBox.Name = "MODCTRL_cbx_" + itemName;
							checkBox.Size = new System.Drawing.Size(130, 20);
							checkBox.TabIndex = 1;
							// Only the exact lowercase "true" checks the box.
							checkBox.Checked = item.Attributes["value"].InnerText == "true" ? true : false;
							if (item.Attributes["tip"] != null)
								form.toolTip1.SetToolTip(checkBox, item.Attributes["tip"].InnerText.Replace("\\n", "\n"));
							checkBox.CheckedChanged += this.onChanged;
							this.splitContainer.Panel1.Controls.Add(checkBox);
							checkBox.Tag = new ControlTag(item);
							onConfigChange(checkBox, item.Attributes["value"].InnerText);
							break;
						// The items are filled from the source attribute by onConfigChange, which
						// then selects the value attribute, or the CPU name for ":cpus".
						case "DropDownList":
							ComboBox comboBox = new System.Windows.Forms.ComboBox();
							setMode(comboBox, item);
							comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
							comboBox.FormattingEnabled = true;
							comboBox.Location = new System.Drawing.Point(3, y);
							comboBox.MaxDropDownItems = 50;
							comboBox.Name = "MODCTRL_cmb_" + itemName;
							comboBox.Size = new System.Drawing.Size(130, 21);
							comboBox.TabIndex = 1;
							if (item.Attributes["tip"] != null)
								form.toolTip1.SetToolTip(comboBox, item.Attributes["tip"].InnerText.Replace("\\n", "\n"));
							comboBox.SelectedIndexChanged += this.onChanged;
							this.splitContainer.Panel1.Controls.Add(comboBox);
							comboBox.Tag = new ControlTag(item);
							onConfigChange(comboBox, item.Attributes["value"].InnerText);
							break;
					}
					// Applies to every visible item, composites included.
					if (mode != "hidden") y += 23;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			// module tab (one per module)
			if (tabPageModule == null)
			{
				this.tabPageModule = new System.Windows.Forms.TabPage();
				this.tabControl.Controls.Add(this.tabPageModule);
				this.tabPageModule.Dock = System.Windows.Forms.DockStyle.Fill;
				this.tabPageModule.Location = new System.Drawing.Point(4, 22);
				this.tabPageModule.Name = "tabPageModule";
				this.tabPageModule.Padding = new System.Windows.Forms.Padding(3);
				this.tabPageModule.Size = new System.Drawing.Size(884, 647);
				this.tabPageModule.TabIndex = 0;
				this.tabPageModule.Text = "module";
				this.tabPageModule.UseVisualStyleBackColor = true;
			}

			// module text box
			if (module == null)
			{
				this.module = new System.Windows.Forms.RichTextBox();
				this.tabPageModule.Controls.Add(this.module);
				this.module.Dock = System.Windows.Forms.DockStyle.Fill;
				this.module.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				this.module.Location = new System.Drawing.Point(230, 0);
				this.module.Name = "module_module_" + name;
				this.module.Size = new System.Drawing.Size(100, 100);
				this.module.TabIndex = 0;
				// Shows the raw module XML. Leaving this box saves it and rebuilds the whole page
				// through module_LostFocus.
				this.module.Text = File.ReadAllText(MainForm.wizDir + "\\"+ name + ".module");
				this.module.Tag = MainForm.wizDir + "\\"+ name + ".module";
				this.module.ScrollBars = RichTextBoxScrollBars.Both;
				this.module.LostFocus += new System.EventHandler(this.module_LostFocus);
			}

			this.tabControl.ResumeLayout(false);
			this.tabPageOutput.ResumeLayout(false);
			// From here on, updateOutput runs normally. init itself does not refresh the preview;
			// module_LostFocus does that right after calling it.
			inInit = false;
		}

		/// <summary>
		/// "readonly" disables the control and "hidden" hides it; any other mode, or none, leaves
		/// it as is. Hidden controls stay in Panel1, so findControl, GetString and bound updates
		/// still reach them.
		/// </summary>
		void setMode(Control ctrl, XmlNode item) {
			String mode = item.Attributes["mode"] == null ? "" : item.Attributes["mode"].InnerText;
			if (mode.Length == 0) {
				mode = "normal";
			}
			switch (mode)
			{
				case "readonly":
					ctrl.Enabled = false;
					break;
				case "hidden":
					ctrl.Visible = false;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Only a switch to the output page triggers regeneration; the template and module pages
		/// are left alone.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
			if (((TabControl)sender).SelectedTab == this.tabPageOutput) {
				updateOutput();
			}
		}

		/// <summary>
		/// Tag holds the full path set in init.
		/// </summary>
		private void input_LostFocus(object sender, EventArgs e) {
			File.WriteAllText("" + ((RichTextBox)sender).Tag, ((RichTextBox)sender).Text);
			// The saved template is compiled anew when it runs next. The page is named after it.
			form.compiledModules.Remove(((RichTextBox)sender).Parent.Text);
		}

		/// <summary>
		/// The save must come first, because init reloads the module from disk. updateOutput comes
		/// last, because init's inInit guard suppressed every refresh during the rebuild.
		/// </summary>
		private void module_LostFocus(object sender, EventArgs e) {
			File.WriteAllText("" + ((RichTextBox)sender).Tag, ((RichTextBox)sender).Text);
			init();
			updateOutput();
		}

		/// <summary>
		/// Called on every module after the CPU changes. CPU, USART, timer, port, sleep and watchdog
		/// combos and the clock box depend on the CPU model.
		/// </summary>
		public void onCPUChange() {
			// Called after a new AVRCPU is created. A ":cpus" combo is only resynced to the new
			// name. ":usarts", ":timer", ":ports", ":sleep" and ":watchdog" combos are refilled
			// with their first entry selected, and ":mhz" boxes show the new speed; each refill
			// also refreshes the preview.
			foreach (Control control in this.splitContainer.Panel1.Controls) {
				ControlTag ctag = control.Tag as ControlTag;
				String source = ctag == null ? "" : ctag.source;
				String bind = ctag == null ? "" : ctag.bind;
				if (control is ComboBox) {
					ComboBox cmb = (ComboBox)control;
					if (source == ":cpus") {
						cmb.SelectedItem = form.cpu.name;
					}
					if (source == ":usarts") {
						// update items of usart combo
						onConfigChange(cmb, null);
					} else if (source == ":timer" || source == ":ports" || source == ":sleep" || source == ":watchdog") {
						onConfigChange(cmb, null);
					}
				}
				else if (control is TextBox && source == ":mhz") {
					onConfigChange((TextBox)control, null);
				}
			}
		}

		/// <summary>
		/// Runs in every module after the clock changes. Composite controls recalculate through
		/// their own onChanged, and ":mhz" boxes show CurrentSpeed in MHz, e.g. 16000000 gives
		/// "16".
		/// </summary>
		private void onSpeedChange() {
			foreach (Control control in this.splitContainer.Panel1.Controls) {
				ControlTag ctag = control.Tag as ControlTag;
				String source = ctag == null ? "" : ctag.source;
				String bind = ctag == null ? "" : ctag.bind;
				if (control is USARTControl) {
					((USARTControl)control).onChanged(null, null, false);
				}
				else if (control is TimerControl) {
					((TimerControl)control).onChanged(null, null, true);
				}
				else if (control is IRQControl) {
					((IRQControl)control).onChanged(null, null, false);
				}
				else if (control is TextBox) {
					TextBox textBox = (TextBox)control;
					if (source == ":mhz") {
						textBox.Text = "" + (form.cpu.CurrentSpeed / 1000000.0);
					}
				}
			}
		}

		/// <summary>
		/// Copies the sleep index stored on the shared CPU into each ":sleep" combo, keeping every
		/// module's combos in step.
		/// </summary>
		private void onSleepChange() {
			foreach (Control control in this.splitContainer.Panel1.Controls) {
				ControlTag ctag = control.Tag as ControlTag;
				String source = ctag == null ? "" : ctag.source;
				String bind = ctag == null ? "" : ctag.bind;
				if (control is ComboBox) {
					ComboBox cmb = (ComboBox)control;
					if (source == ":sleep") {
						cmb.SelectedIndex = form.cpu.selectedSleepMode;
					}
				}
			}
		}

		/// <summary>
		/// Same as onSleepChange, for ":watchdog" combos and selectedWatchdogTimer.
		/// </summary>
		private void onWatchdogChange() {
			foreach (Control control in this.splitContainer.Panel1.Controls) {
				ControlTag ctag = control.Tag as ControlTag;
				String source = ctag == null ? "" : ctag.source;
				String bind = ctag == null ? "" : ctag.bind;
				if (control is ComboBox) {
					ComboBox cmb = (ComboBox)control;
					if (source == ":watchdog") {
						cmb.SelectedIndex = form.cpu.selectedWatchdogTimer;
					}
				}
			}
		}

		/// <summary>
		/// The shared change handler for all items. Names follow
		/// "MODCTRL_&lt;kind&gt;_&lt;item&gt;", so idx ends on the second underscore and the item
		/// name follows it; e.g. "MODCTRL_cmb_baud" gives "baud". A sender that is not a Control,
		/// or whose name has no underscore past the first character, only refreshes the preview.
		/// </summary>
		private void onChanged(object sender, EventArgs e) {
			Control changedControl = sender as Control;
			if (changedControl == null) {
				updateOutput();
				return;
			}

			int idx = changedControl.Name.IndexOf('_');
			if (idx <= 0) {
				updateOutput();
				return;
			}

			idx = changedControl.Name.IndexOf('_', idx + 1);
			ControlTag ctag = changedControl.Tag as ControlTag;
			String source = ctag == null ? "" : ctag.source;
			String bind = ctag == null ? "" : ctag.bind;
			bool forceApply = false;
			ComboBox changedComboBox = sender as ComboBox;
			if (changedComboBox != null) {
				if (source == ":cpus") {
					// A new CPU is built only when the selection differs from the current one.
					// Every module then refills its CPU-dependent controls. forceApply skips the
					// source-dependency pass below.
					if (form.cpu == null || form.cpu.name != "" + changedComboBox.SelectedItem) {
						form.cpu = new AVRCPU(form, form.cpuConfig, "" + changedComboBox.SelectedItem);
						foreach (Module module in form.modules) {
							module.onCPUChange();
						}
					}
					forceApply = true;
				} else if (source == ":sleep") {
					// The index is stored on the shared CPU and pushed to matching combos in all
					// modules.
					form.cpu.selectedSleepMode = changedComboBox.SelectedIndex;
					foreach (Module module in form.modules) {
						module.onSleepChange();
					}
					forceApply = true;
				} else if (source == ":watchdog") {
					form.cpu.selectedWatchdogTimer = changedComboBox.SelectedIndex;
					foreach (Module module in form.modules) {
						module.onWatchdogChange();
					}
					forceApply = true;
				}
			}

			TextBox changedTextBox = sender as TextBox;
			if (changedTextBox != null) {
				if (source == ":mhz") {
					try {
						// The text is parsed in the current culture and clamped to the CPU
						// maximum. E.g. a maximum of 20000000 Hz and input "24" puts "20" back in
						// the box and sets CurrentSpeed to 20000000. Text that does not parse
						// restores the box to the current speed.
						double mhz = Convert.ToDouble(changedTextBox.Text);
						double max = form.cpu.MaxSpeed / 1000000.0;
						if (mhz > max) {
							mhz = max;
							changedTextBox.Text = "" + mhz;
						}
						form.cpu.CurrentSpeed = Convert.ToInt32(1000000 * mhz);
						foreach (Module module in form.modules) {
							module.onSpeedChange();
						}
					} catch (Exception) {
						changedTextBox.Text = "" + (Convert.ToDouble(form.cpu.CurrentSpeed) / 1000000.0);
					}
					forceApply = true;
				}
			}

			// Items whose source attribute names the changed item copy its displayed Text. A combo
			// selects it, a text box takes it, and a USART or timer control takes it as its
			// number, which must then parse as an integer.
			if (!forceApply) {
				String name = changedControl.Name.Substring(idx + 1);
				XmlNodeList dependedItems = mod.SelectNodes("/module/item[@source='" + name + "']");
				foreach (XmlNode item in dependedItems) {
					String itemName = item.Attributes["name"].InnerText;
					Control affectedControl = findControl(itemName);
					if (affectedControl != null) {
						if (affectedControl is ComboBox) {
							((ComboBox)affectedControl).SelectedItem = changedControl.Text;
						}
						else if (affectedControl is TextBox) {
							((TextBox)affectedControl).Text = changedControl.Text;
						}
						else if (affectedControl is USARTControl) {
							((USARTControl)affectedControl).num = Convert.ToInt32(changedControl.Text);
						}
						else if (affectedControl is TimerControl) {
							((TimerControl)affectedControl).num = Convert.ToInt32(changedControl.Text);
						}
					}
				}
			}

			// action
			if (bind.Length > 0) {
				// bind is a comma list of item names, each optionally followed by ":" and a field;
				// e.g. "uart:baud" targets item "uart" and passes "baud" to its setValue. Combos
				// and text boxes take the changed value, and check boxes are left alone. The
				// changed control itself is skipped, and an exception from one target is swallowed
				// so the remaining targets are still set.
				String [] binds = bind.Split(',');
				for(int u=0;u<binds.Length;u++) {
					Control boundControl = findControl(binds[u]);
					if (boundControl != null && boundControl!=changedControl) try {
						String s = binds[u];
						String t = "";
						int x = s.IndexOf(':');
						if (x>=0) {
							t = s.Substring(x+1);
							s = s.Substring(0, x);
						}
						ComboBox cmb2 = boundControl as ComboBox;
						if (cmb2 != null) {
							if (changedComboBox != null)
								cmb2.SelectedItem = changedComboBox.SelectedItem;
							else if (changedTextBox != null)
								cmb2.SelectedItem = changedTextBox.Text;
							else
								cmb2.SelectedItem = "...todo";
						} else {
							TextBox txb2 = boundControl as TextBox;
							if (txb2 != null) {
								if (changedComboBox != null)
									txb2.Text = "" + changedComboBox.SelectedItem;
								else if (changedTextBox != null)
									txb2.Text = changedTextBox.Text;
								else
									txb2.Text = "...todo";
							} else {
								CheckBox chb2 = boundControl as CheckBox;
								if (chb2 == null) {
									USARTControl un2 = boundControl as USARTControl;
									if (un2 != null) {
										if (changedComboBox != null)
											un2.setValue(t, changedComboBox.SelectedItem);
										else if (changedTextBox != null)
											un2.setValue(t, changedTextBox.Text);
										else
											un2.setValue(t, "...");
									} else {
										TimerControl ti2 = boundControl as TimerControl;
										if (ti2 != null) {
											if (changedComboBox != null)
												ti2.setValue(t, changedComboBox.SelectedItem);
											else if (changedTextBox != null)
												ti2.setValue(t, changedTextBox.Text);
											else
												ti2.setValue(t, "...");
										}
									}
								}
							}
						}
					} catch (Exception) {
					}
				}
			}

			// Every change ends with one preview refresh, whichever branch handled it.
			updateOutput();
		}


		/// <summary>
		/// Anything after ":" is dropped before the search. The first left-panel control whose name
		/// ends in "_" plus the name wins, so an item "rate" would also match a control named
		/// "MODCTRL_tbx_baud_rate" if that one comes first.
		/// </summary>
		private Control findControl(String name) {
			int x = name.IndexOf(':');
			if (x >= 0) {
				name = name.Substring(0, x);
			}
			foreach (Control control in this.splitContainer.Panel1.Controls) {
				if (control.Name.EndsWith("_" + name))
					return control;
			}
			return null;
		}

		/// <summary>
		/// "?" builds a listing of every item. Composite controls format their own entry with the
		/// prefix "?:&lt;module&gt;:&lt;item&gt;", and the others give "module:item = value"
		/// wrapped in green markers. Any other argument is "item" or "item:field", and the field is
		/// passed to composites. A combo returns its selection, or "" when it has no items, and a
		/// check box returns "true" or "false". An unknown item prints an error and returns "".
		/// </summary>
		public String GetString(string what) {
			if (what == "?") {
				string ret = "";
				foreach (Control control in this.splitContainer.Panel1.Controls) {
					if (control.Name.StartsWith("MODCTRL_")) {
						// "MODCTRL_" is 8 characters long, so idx is the second underscore in the
						// full name; e.g. "MODCTRL_tbx_clock" gives idx 11 and what2 "clock".
						int idx = control.Name.Substring(8).IndexOf('_')+8;
						String what2 = control.Name.Substring(idx+1);
						Control realCtrl = findControl(what2);
						USARTControl un = realCtrl as USARTControl;
						TimerControl ti = realCtrl as TimerControl;
						IRQControl irq = realCtrl as IRQControl;
						if (un != null) {
							ret += un.GetString("?:"+name+":"+what2);
						}
						else if (ti != null) {
							ret += ti.GetString("?:"+name+":"+what2);
						}
						else if (irq != null) {
							ret += irq.GetString("?:"+name+":"+what2);
						}
						else {
							// The value is fetched through form.GetString with the
							// module-qualified name.
							ret += name + ":" + what2 + " = " + MainForm.rtfGreenStart + form.GetString(name + ":" + what2) + MainForm.rtfGreenEnd
							+ "\r\n";
						}
					}
				}
				return ret;
			}
			String t = "";
			int x = what.IndexOf(':');
			if (x >= 0) {
				t = what.Substring(x+1);
				what = what.Substring(0, x);
			}
			Control ctrl = findControl(what);
			if (ctrl != null) {
				if (ctrl is USARTControl) {
					return ((USARTControl)ctrl).GetString(t);
				}
				else if (ctrl is TimerControl) {
					return ((TimerControl)ctrl).GetString(t);
				}
				else if (ctrl is IRQControl) {
					return ((IRQControl)ctrl).GetString(t);
				}
				else if (ctrl is ComboBox) {
					ComboBox cbx = ((ComboBox)ctrl);
					return "" + (cbx.Items.Count < 1 ? "" : cbx.SelectedItem);
				}
				else if (ctrl is TextBox) {
					TextBox txb = ((TextBox)ctrl);
					return txb.Text;
				}
				else if (ctrl is CheckBox) {
					CheckBox chb = ((CheckBox)ctrl);
					return chb.Checked ? "true" : "false";
				} else
				return ctrl.Text;
			} else {
				String error = "unknown module '" + name + "' value '" + what + "'";
				form.printError(error);
				return "";
			}
		}

		/// <summary>
		/// Clears form.PrintResult, runs only the first template file, and turns the text into RTF
		/// for the read-only output box. MainForm's marker strings become colour switches: errors
		/// in bold red, code in blue.
		/// </summary>
		public void updateOutput() {
			if (inInit) {
				return;
			}
			if (files.Count < 1) {
				output.Text = "no file attached to module '" + name + "'";
				return;
			}

			form.PrintResult = "";
			string newCode = form.executeModule(files[0]);

			string rtf = newCode;
			// Backslashes must be escaped before any RTF control word is added, or the inserted
			// "\par" and "\cf" words would be escaped as well.
			rtf = rtf.Replace("\\", "\\\\");
			rtf = rtf.Replace("{", "\\{");
			rtf = rtf.Replace("}", "\\}");
			// Each line break becomes an RTF paragraph mark while keeping the newline.
			rtf = rtf.Replace("\n", "\\par\n");
			rtf = rtf.Replace(MainForm.errorStart, "\\b\\cf1 ");
			rtf = rtf.Replace(MainForm.errorEnd, "\\b0\\cf0 ");
			rtf = rtf.Replace(MainForm.codeStart, "\\cf3 ");
			rtf = rtf.Replace(MainForm.codeEnd, "\\cf0 ");
			rtf = rtf.Replace(MainForm.rtfRedStart, "\\cf1 ");
			rtf = rtf.Replace(MainForm.rtfRedEnd, "\\cf0 ");
			rtf = rtf.Replace(MainForm.rtfGreenStart, "\\cf2 ");
			rtf = rtf.Replace(MainForm.rtfGreenEnd, "\\cf0 ");
			rtf = rtf.Replace(MainForm.rtfBlueStart, "\\cf3 ");
			rtf = rtf.Replace(MainForm.rtfBlueEnd, "\\cf0 ");
			// Colour table entries 1, 2 and 3 are red, green (0,200,0) and blue, matching the \cf
			// numbers above, and \fs17 gives 8.5-point text.
			rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031\r\n"
			+ "{\\colortbl ;\\red255\\green0\\blue0;\\red0\\green200\\blue0;\\red0\\green0\\blue255;}\r\n"
			+ "\\viewkind4\\uc1\\pard\\f0\\fs17 " + rtf + "\r\n}";
			output.Rtf = rtf;
		}

		/// <summary>
		/// Makes a nested call to onConfigChange() return at once while a pass is running.
		/// </summary>
		bool inChange = false;
		/// <summary>
		/// Refills every left-panel control from its source, then restores the selection, text or
		/// check state the user had before. Each refill also calls updateOutput.
		/// </summary>
		public void onConfigChange() {
			if (inChange) {
				return;
			}
			inChange = true;
			foreach (Control control in this.splitContainer.Panel1.Controls) {
				if (control is ComboBox) {
					ComboBox cmb = (ComboBox)control;
					String sel = "" + cmb.SelectedItem;
					onConfigChange(cmb, null);
					cmb.SelectedItem = sel;
				}
				else if (control is TextBox) {
					TextBox txb = (TextBox)control;
					String sel = txb.Text;
					onConfigChange(txb, null);
					txb.Text = sel;
				}
				else if (control is CheckBox) {
					CheckBox cbx = (CheckBox)control;
					bool sel = cbx.Checked;
					onConfigChange(cbx, null);
					cbx.Checked = sel;
				}
				else if (control is IRQControl) {
					IRQControl irq = (IRQControl)control;
					onConfigChange(irq, null);
				}
				else if (control is TimerControl) {
					TimerControl timer = (TimerControl)control;
					onConfigChange(timer, null);
				}
				else if (control is USARTControl) {
					USARTControl usart = (USARTControl)control;
					onConfigChange(usart, null);
				}
			}
			inChange = false;
		}

		/// <summary>
		/// Clears the items and refills them from the source. A ":" source names a CPU-derived
		/// list: CPU names from the config, port names, timer or USART indexes 0 to n-1, sleep or
		/// watchdog names, or "0" to "7". Any other source is a comma list, e.g. "2400,9600" gives
		/// two items, and an empty source gives one empty item. value is then selected, or the
		/// first item when value is null.
		/// </summary>
		private void onConfigChange(ComboBox cmb, String value) {
			ControlTag ctag = cmb.Tag as ControlTag;
			String source = ctag == null ? "" : ctag.source;
			cmb.Items.Clear();
			if (source.StartsWith(":")) {
				switch (source.Substring(1)) {
					case "cpus": {
						XmlNodeList items = form.cpu.cpuConfig.SelectNodes("/cpus/cpu");
						foreach (XmlNode item in items) {
							cmb.Items.Add(item.Attributes["name"].InnerText);
						}
						// A ":cpus" combo always selects the current CPU's name, whatever value
						// was passed in.
						value = form.cpu.name;
						break;
					}
					case "ports":
						for (int i = 0; i < form.cpu.portList.Count; i++) {
							cmb.Items.Add("" + form.cpu.portList[i].name);
						}
						break;
					case "timer":
						for (int i = 0; i < form.cpu.timerList.Count; i++) {
							cmb.Items.Add("" + i);
						}
						break;
					case "usarts":
						for (int i = 0; i < form.cpu.usartList.Count; i++) {
							cmb.Items.Add("" + i);
						}
						break;
					case "sleep":
						foreach (string n in form.cpu.sleepmodeNames) {
							cmb.Items.Add(n);
						}
						break;
					case "watchdog":
						foreach (string n in form.cpu.watchdogNames) {
							cmb.Items.Add(n);
						}
						break;
					case "8bits":
						cmb.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6", "7" });
						break;
					default:
						form.printError("unknown source '" + source + "'");
						// An unknown source shows an error and a single placeholder item, which is
						// then selected.
						cmb.Items.Add(source + " (unknown source !)");
						break;
				}
			} else {
				// assume CSV list
				String[] values = source.Split(',');
				for (int i = 0; i < values.Length; i++) {
					cmb.Items.Add(values[i]);
				}
			}
			if (cmb.Items.Count > 0) {
				if (value != null) {
					cmb.SelectedItem = value;
				} else {
					cmb.SelectedIndex = 0;
				}
			}
			updateOutput();
		}

		/// <summary>
		/// Only a source starting with ":" changes the text. ":mhz" shows the CPU speed in MHz,
		/// e.g. 8000000 gives "8", and any other such source empties the box. Boxes without a ":"
		/// source keep their text.
		/// </summary>
		private void onConfigChange(TextBox tbx, String value) {
			ControlTag ctag = tbx.Tag as ControlTag;
			String source = ctag == null ? "" : ctag.source;
			if (source.StartsWith(":")) {
				// var
				switch (source.Substring(1)) {
					case "mhz":
						tbx.Text = "" + (Convert.ToDouble(form.cpu.CurrentSpeed) / 1000000.0);
						break;
					default:
						tbx.Text = "";
						break;
				}
			}
			updateOutput();
		}

		private void onConfigChange(CheckBox cbx, String value) {
			ControlTag ctag = cbx.Tag as ControlTag;
			String source = ctag == null ? "" : ctag.source;
		}

		private void onConfigChange(IRQControl irq, String value) {
			ControlTag ctag = irq.Tag as ControlTag;
			String source = ctag == null ? "" : ctag.source;
		}

		private void onConfigChange(TimerControl timer, String value) {
			ControlTag ctag = timer.Tag as ControlTag;
			String source = ctag == null ? "" : ctag.source;
		}

		private void onConfigChange(USARTControl usart, String value) {
			ControlTag ctag = usart.Tag as ControlTag;
			String source = ctag == null ? "" : ctag.source;
		}
	}
}

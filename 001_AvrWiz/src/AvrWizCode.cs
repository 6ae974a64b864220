/*
 * Static methods that forward each call to the shared MainForm.theForm instance, so that field
 * must be set before any of them runs.
 */
using System;
using System.Xml;
using AvrWiz;
public class AvrWizCode {
	public static void include(String file)
	{
		MainForm.theForm.include(file);
	}
	public static void hide()
	{
		MainForm.theForm.hide();
	}
	public static void show()
	{
		MainForm.theForm.show();
	}
	public static void print(String data)
	{
		MainForm.theForm.print(data);
	}
	public static void help(String what)
	{
		MainForm.theForm.help(what);
	}
	public static String getString(String what) {
		return MainForm.theForm.GetString(what);
	}
	public static Double getNumber(String what) {
		return MainForm.theForm.GetNumber(what);
	}
	public static bool getBool(String what) {
		return MainForm.theForm.GetBool(what);
	}
	/// <summary>
	/// Reads the form's current cpu on every access rather than caching the node.
	/// </summary>
	public static XmlNode CPU { get { return MainForm.theForm.cpu.cpuNode; } }	
	
}

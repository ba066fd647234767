/*
 * Stand-in for the NativeShare plug-in: no share sheet opens; Share prints what would be shared.
 */
using System;

public class NativeShare
{
	string file, subject, text;

	public NativeShare AddFile(string filePath) { file = filePath; return this; }
	public NativeShare SetSubject(string value) { subject = value; return this; }
	public NativeShare SetText(string value) { text = value; return this; }

	public void Share() => Console.WriteLine("[NativeShare] share " + file + " | " + subject + " | " + text);
}

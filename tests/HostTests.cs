using System;
using System.IO;
using Xunit;

public unsafe class HostTests
{
	[Fact]
	public void HelpGoesThroughTheDataViewMapForF1Alone()
	{
		Ui.Run(() =>
		{
			Ui.Open();
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			tagHELPINFO info;
			Module1.keyDown[112] = true;
			long shown = Module1.SendMessage((CWnd*)Module1.dataView, 83u, 0UL, (long)(&info));
			Module1.keyDown[16] = true;
			long withShift = Module1.SendMessage((CWnd*)Module1.dataView, 83u, 0UL, (long)(&info));
			Module1.keyDown[112] = false;
			Module1.keyDown[16] = false;
			Console.SetOut(console);
			Assert.Equal(1L, shown);
			Assert.Equal(0L, withShift);
			Assert.Equal("help: data view" + Environment.NewLine, output.ToString());
		});
	}
}

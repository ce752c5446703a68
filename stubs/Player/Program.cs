// Stand-in for the Unity player: builds the first scene, runs frames in real time and reads typed commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host.RealTime = true;
			Scenes.Start();
			var lines = new ConcurrentQueue<string>();
			var reader = new Thread(() =>
			{
				string l;
				while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l);
			}) { IsBackground = true };
			reader.Start();
			var sw = Stopwatch.StartNew();
			double next = 0;
			while (!Host.QuitRequested && !Application.quitRequested)
			{
				while (!Host.QuitRequested && lines.TryDequeue(out var line))
				{
					var output = Host.Execute(line);
					if (output.Length > 0) Console.Out.WriteLine(output);
					Console.Out.Flush();
					next = sw.Elapsed.TotalSeconds;
				}
				if (Host.QuitRequested) break;
				EngineLoop.Frame();
				next += EngineLoop.FrameStep;
				double ahead = next - sw.Elapsed.TotalSeconds;
				if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
				else if (ahead < -1) next = sw.Elapsed.TotalSeconds;
			}
			return 0;
		}
	}
}

/*
 * Runs the program's entry point with console output captured, then steps a counting fiber through
 * two turns and disposes it.
 */
using Fibers;
using System;
using System.IO;
using Xunit;

public class FiberTests {
  [Fact]
  public void MainPrintsFourFibersThenExits() {
    var output = new StringWriter();
    Console.SetOut(output);
    typeof(Fiber).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
    Assert.Matches(@"^(Fiber \d+ on CLR thread \d+, OS thread \d+\n){4}main exiting\n$", output.ToString());
  }

  class Counter : Fiber {
    public bool Ended;

    protected override void Run() {
      try {
        for (int i = 1; ; i++)
          Yield(i);
      } finally {
        Ended = true;
      }
    }
  }

  [Fact]
  public void ResumeReturnsEachYieldAndDisposeEndsRun() {
    var fiber = new Counter();
    Assert.Equal(1, fiber.Resume());
    Assert.Equal(2, fiber.Resume());
    // Interrupting the thread parked in Yield throws there, so the finally sets Ended before Join
    // returns.
    fiber.Dispose();
    Assert.True(fiber.Ended);
  }
}

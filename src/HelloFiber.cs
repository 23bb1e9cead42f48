using Fibers;
using System;
using System.Threading;

// Example of tasklet creation, thread pool mapping, and cleanup.

// We create four tasklets that run on a limited pool of CLR threads.
// Because of the double M:N mapping (of many tasklets to a few CLR
// threads to an equal number of OS threads), we don't know on which
// CLR thread or OS thread each task will eventually run.

class HelloFiber : Fiber {
  protected override void Run() {
    Console.WriteLine("Fiber {0} on CLR thread {1}, OS thread {2}",
      this.GetHashCode(),
      Thread.CurrentThread.GetHashCode(),
      AppDomain.GetCurrentThreadId());
    // The loop never ends, so the fiber only stops when disposed; each Yield hands "hello" back to
    // whoever resumed it.
    while (true)
      Yield("hello");
  }

  public static void Main(string[] args) {
    HelloFiber[] fibers = new HelloFiber[4];
    for (int i=0; i < fibers.Length; i++)
      fibers[i] = new HelloFiber();
    // Each fiber is resumed once, so it prints its line and stops at its first Yield.
    for (int i=0; i < fibers.Length; i++)
      fibers[i].Resume();
    // Disposal ends fibers still parked inside Run's endless loop.
    for (int i=0; i < fibers.Length; i++)
      fibers[i].Dispose();
    Console.WriteLine("main exiting");
  }
}

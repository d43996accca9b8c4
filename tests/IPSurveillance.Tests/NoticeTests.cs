/*
 * Checks the notice queues and the mail sender: EventContainer's bounded history and drop
 * callback, the timeouts of DeviceDataContainer and BlockingQueue, and EmailNoticeWork's
 * completion event.
 */
using System;
using System.Net.Mail;
using System.Threading;
using IPSurveillance.Devices;
using IPSurveillance.Notice;
using Xunit;

namespace IPSurveillance.Tests
{
	public class NoticeTests
	{
		[Fact]
		public void EventContainerKeepsTheLastEventsAndRaisesRemoveLastForEachDropped()
		{
			// Cleared first so events left from earlier use do not count. Capacity 3 with five
			// events drops channels 1 and 2, which gives two callbacks.
			EventContainer ec = EventContainer.GetInstance(3);
			ec.ClearAllEvents();
			int removed = 0;
			EventContainer.RemoveLastCallBack h = delegate { removed++; };
			ec.AddOnRemoveLast(h);
			for (int ch = 1; ch <= 5; ch++)
				ec.PutData(new EventContect(ch, NoticeEventType.MotionAlarm, DateTime.Now, false));
			ec.RemoveOnRemoveLast(h);
			EventContect[] history = ec.GetHistoryData();
			Assert.Equal(2, removed);
			Assert.Equal(new[] { 3, 4, 5 }, Array.ConvertAll(history, e => e.ChannelID));
			ec.ClearAllEvents();
			Assert.Null(ec.GetHistoryData());
		}

		[Fact]
		public void ContainerWaitTimesOutWithQueueTimeoutException()
		{
			DeviceDataContainer c = new DeviceDataContainer(1, DeviceDataContainer.AcceptDataType.All);
			DateTime t = DateTime.Now;
			Assert.Null(c.GetData(200));
			// The 150 ms limit leaves room below the 200 ms requested for a coarse clock.
			Assert.True((DateTime.Now - t).TotalMilliseconds >= 150);
			Assert.Throws<QueueTimeoutException>(() => new BlockingQueue(1).Dequeue(50));
		}

		[Fact]
		public void MailForACameraThatIsGoneReportsItsErrorAndFreesItsTaskID()
		{
			EmailNoticeWork mailer = new EmailNoticeWork();
			NoticeCompletedEventArgs sent = null;
			mailer.NoticeCompleted += delegate(object s, NoticeCompletedEventArgs e) { sent = e; };
			// Sent twice with the same task id, 987654, so the second call completes only if the
			// first released it.
			for (int i = 0; i < 2; i++)
			{
				sent = null;
				mailer.EmailNoticeAsync("127.0.0.1:1", null, new MailMessage("a@localhost", "b@localhost"), NoticeEventType.MotionAlarm, 987654, "987654-MotionAlarm", null);
				for (int wait = 0; sent == null && wait < 100; wait++)
					Thread.Sleep(100);
				Assert.NotNull(sent);
				Assert.IsType<NullReferenceException>(sent.Error);
			}
		}
	}
}

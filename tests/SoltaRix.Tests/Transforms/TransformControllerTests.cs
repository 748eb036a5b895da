/*
 * Exercises TransformController's property setters and the event each one raises: clamping of
 * Scale, the view-mode and angle events, the size swap on a quarter turn, and the loss of
 * subscribers on Dispose.
 */
using System.Collections.Generic;
using LanleVel.Controls.Transforms.Controllers;
using LanleVel.Controls.Transforms.Models;
using Xunit;

namespace SoltaRix.Tests.Transforms
{
    public class TransformControllerTests
    {
        [Fact]
        public void ScaleReadsBackWithinMinAndMaxScale()
        {
            var controller = new TransformController { MinScale = 0.5, MaxScale = 2 };
            var raised = new List<double>();
            controller.ScaleChangedEvent += (s, e) => raised.Add(e.Scale);

            // The getter returns the value clamped to [MinScale, MaxScale], while the event
            // carries what was asked for: 5 reads back as 2 and 0.1 as 0.5, yet the handler sees 5
            // and 0.1.
            controller.Scale = 5;
            Assert.Equal(2, controller.Scale);
            controller.Scale = 0.1;
            Assert.Equal(0.5, controller.Scale);
            Assert.Equal(new[] { 5d, 0.1 }, raised);
        }

        [Fact]
        public void ViewModeChangeIsRaisedToSubscribers()
        {
            var controller = new TransformController();
            ViewMode? mode = null;
            controller.ViewModeChangedEvent += (s, e) => mode = e.Mode;

            controller.ViewMode = ViewMode.Original;

            Assert.Equal(ViewMode.Original, mode);
        }

        [Fact]
        public void QuarterTurnIsRaisedAndSwapsTheOriginalSize()
        {
            var controller = new TransformController { OriginalWidth = 640, OriginalHeight = 480 };
            double angle = -1;
            controller.AngleChangedEvent += (s, e) => angle = e.Angle;

            // A 90-degree turn swaps the stored size, so 640x480 becomes 480x640.
            controller.Angle = 90;

            Assert.Equal(90, angle);
            Assert.Equal(480, controller.OriginalWidth);
            Assert.Equal(640, controller.OriginalHeight);
        }

        [Fact]
        public void DisposeDropsSubscribers()
        {
            var controller = new TransformController();
            int calls = 0;
            controller.ScaleChangedEvent += (s, e) => calls++;

            controller.Dispose();
            // Setting Scale after Dispose must reach no handler.
            controller.Scale = 2;

            Assert.Equal(0, calls);
        }
    }
}

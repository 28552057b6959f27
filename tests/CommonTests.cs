/*
 * Checks that a handler added through AddPropertyChanged for one property runs only when that
 * property's setter stores a new value.
 */
using FWupdater.Common;
using Xunit;

namespace FWupdater.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Two properties stored through RaisePropertyChanged, so a change to one can be told from
        /// a change to the other.
        /// </summary>
        private class Sample : Notifier
        {
            private int _count;
            public int Count
            {
                get => _count;
                set => RaisePropertyChanged(ref _count, value);
            }

            private string _name;
            public string Name
            {
                get => _name;
                set => RaisePropertyChanged(ref _name, value);
            }
        }

        [Fact]
        public void AddPropertyChangedRunsItsHandlerOnlyWhenTheNamedPropertyChanges()
        {
            var sample = new Sample();
            int calls = 0;
            sample.AddPropertyChanged(o => o.Count, o => calls++);

            sample.Name = "other";
            Assert.Equal(0, calls);

            sample.Count = 1;
            Assert.Equal(1, calls);

            // Setting the same value again makes RaisePropertyChanged return early, so no handler
            // runs.
            sample.Count = 1;
            Assert.Equal(1, calls);
        }
    }
}

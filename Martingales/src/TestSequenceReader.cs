/*
 * Supplies a fixed synthetic sequence from a seeded Random: 200 values in 5..8, 15 in 15..19, 50
 * in 5..8 and finally 5 in 20..24. The upper bound of Next is exclusive. The two higher bursts
 * give a detector level shifts to flag.
 */
using Martingales;
using System;
using System.Collections.Generic;

namespace Martingales
{
    class TestSequenceReader : ISequenceReader
    {
        List<Instance> instances;
        IEnumerator<Instance> iter;
        public TestSequenceReader()
        {
            this.instances = new List<Instance>();
            Init();
        }

        /// <summary>
        /// HasNext advances the enumerator, so it must be called exactly once before each GetNext;
        /// calling it twice skips an instance.
        /// </summary>
        public bool HasNext()
        {
            return iter.MoveNext();
        }

        public Instance GetNext()
        {
            return iter.Current;
        }

        public void Reset()
        {
            // The enumerator is recreated, so iteration restarts before the first instance.
            this.iter = instances.GetEnumerator();
        }

        private void Init()
        {
            var rand = new Random(2345);
            for (int i = 0; i < 200; i++)
            {
                var val = rand.Next(5, 9);
                Instance d = InstanceFactory.CreateInstance(val);
                instances.Add(d);
            }

            for (int i = 0; i < 15; i++)
            {
                var val = rand.Next(15, 20);
                Instance d = InstanceFactory.CreateInstance(val);
                instances.Add(d);
            }

            for (int i = 0; i < 50; i++)
            {
                var val = rand.Next(5, 9);
                Instance d = InstanceFactory.CreateInstance(val);
                instances.Add(d);
            }

            for (int i = 0; i < 5; i++)
            {
                var val = rand.Next(20, 25);
                Instance d = InstanceFactory.CreateInstance(val);
                instances.Add(d);
            }
            // The list must be filled before the enumerator is created, so that it enumerates the
            // full list.
            this.Reset();  // set the iterator ...
        }
    }  // class
}

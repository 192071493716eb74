using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Martingales
{
    /// <summary>
    /// Boilerplate code for any martingale computation
    /// </summary>
    [Serializable]
    public abstract class MartingaleBase : IMartingale
    {
        /// <summary>
        /// Initialize all the state
        /// </summary>
        protected MartingaleBase()
        {
            this.outputs = new List<string>();
            // The fixed seed makes the random tie-breaking in ComputePValue repeat across runs.
            this.randGenerator = new Random(123);
            this.instancesQ = new Queue<Instance>();
            this.svalues = new Queue<double>();
        }

        /// <summary>
        /// History of instances seen, i.e. for window-based computation
        /// </summary>
        protected Queue<Instance> instancesQ;

        /// <summary>
        /// History of strangeness values corresponding to each instance
        /// </summary>
        protected Queue<double> svalues;
        protected IStrangenessFunction strangenessFunc;
        protected int strangenessHistory;      // history for computing pvalue  "Window Size"
        protected int maxMartingaleHistory;    // for martingale based on history

        /// <summary>
        /// Compute the static martingale
        /// </summary>
        public abstract double Compute(Instance x);


        /// <summary>
        /// Reset the object to start fresh
        /// </summary>
        public abstract void Reset();


        /// <summary>
        /// Adds the instance to the historical sequence observed so far
        /// </summary>
        protected virtual void AddInstance(Instance x)  // history tracking ("Window Size")
        {
            // Keeps at most strangenessHistory instances, dropping the oldest first.
            if (instancesQ.Count == strangenessHistory)
                instancesQ.Dequeue();
            instancesQ.Enqueue(x);
        }

        protected List<string> outputs { get; set; }

        protected Random randGenerator { get; set; }

        /// <summary>
        /// Computes the pvalue for an instance (to be called after AddInstance)
        /// </summary>
        protected virtual double ComputePValue(Instance x)
        {
            // This also puts x's own score into svalues, so x is counted among its own ties.
            double svalueX = ComputeStrangenessValues(x);
            int countGreater = 0;
            int countEqual = 0;

            foreach (double si in svalues)
            {
                if (si == svalueX)
                {
                    countEqual = countEqual + 1;
                }
                else if (si > svalueX)
                {
                    countGreater = countGreater + 1;
                }
            }

            double smoothedPValue = 0;
            double u = randGenerator.NextDouble();
            // Strictly greater scores count in full, and ties count by a uniform draw. E.g. scores
            // {0,0,2,3}, x scoring 0 and u = 0.5 give (2 + 0.5·2)/4 = 0.75.
            smoothedPValue = (countGreater + (u * countEqual)) / (double)svalues.Count;
                                                      
            return smoothedPValue;
        }

        /// <summary>
        /// Computes the strangeness in the form of a sequence of IInstance 
        /// registered by the martingale
        /// </summary>
        protected virtual double ComputeStrangenessValues(Instance x)
        {
            int toSkip = 0;
            List<Instance> history = new List<Instance>(instancesQ);
            // A subclass may keep a longer queue, so only the newest strangenessHistory instances
            // are used.
            if (history.Count() > strangenessHistory)
                toSkip = history.Count() - strangenessHistory;

            history = new List<Instance>(history.Skip(toSkip));
            var shistory = new List<Instance>(history);
            // Sorting a copy leaves history in arrival order. The recompute loop depends on that
            // to end on the newest instance.
            shistory.Sort((a, b) => a.Value.CompareTo(b.Value));

            double strangenessX = 0;

            // Here svalues is rebuilt from the current window. The returned score is the last one,
            // which belongs to x when AddInstance ran first.
            if (strangenessFunc.RecomputeStrangnessInWindow)
            {
                svalues.Clear();
                for (int i = 0; i < history.Count; i++)
                {
                    // each instance is its own history point here, it includes itself
                    double s = strangenessFunc.ComputeStrangeness(history[i], history, shistory);
                    svalues.Enqueue(s);
                    strangenessX = s;
                }
            }
            else
            {
                // this without recomputing each value but just last
                strangenessX = strangenessFunc.ComputeStrangeness(x, history, shistory);

                // Otherwise svalues is a sliding window of past scores, capped at
                // strangenessHistory.
                if (svalues.Count == strangenessHistory)
                    svalues.Dequeue();
                svalues.Enqueue(strangenessX);
            }
            
            return strangenessX;
        }

        

        /// <summary>
        /// This is called after complete execution to be able to dump all output to a desired stream
        /// </summary>
        public virtual void DumpOutput(Stream outstream)
        {
            // Closing this writer also closes outstream.
            StreamWriter sw = new StreamWriter(outstream);
            foreach (string s in outputs)
            {
                sw.WriteLine(s);
            }
            sw.Close();
        }

        /// <summary>
        /// Returns a default strangeness function
        /// </summary>
        protected static IStrangenessFunction GetDefaultStrangeness(int histSize)
        {
            var pars = new Parameters();
            pars.Set("history-size", histSize);
            return StrangenessFunctionFactory.Create(StrangenessFunctionType.DistanceBased, pars);
        }

        protected void AddToOutput(Instance x, double martingale)
        {
            // Row layout is time, value and martingale rounded to 2 places, separated by tabs.
            outputs.Add(x.Time + "\t" + x.Value + "\t" + Math.Round(martingale,2));
            
        }

    }
}

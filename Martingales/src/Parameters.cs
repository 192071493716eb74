using System;
using System.Collections.Generic;

namespace Martingales
{
    /// <summary>
    /// General class for parameters.
    /// Allows user to set key values and get  C# objects.
    /// See the test code for examples on how to set data.
    /// This class is used to pass parameters to conformal factories.
    /// </summary>
    [Serializable]
    public class Parameters
    {
        private Dictionary<string, object> values;

        public Parameters()
        {
            this.values = new Dictionary<string, object>();
        }

        public  void  Set( string k, object v) {
        this.values[k] = v;
        }

        public object Get( string k )
        {
        if ( this.values.ContainsKey( k )) {
            return this.values[k];
            }
        return null;
        }
        
    } // parameters
}

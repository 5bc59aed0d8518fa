/*
 * Wraps one integer that callers can read and overwrite after construction.
 */
using System;

namespace ImmutabilityIntroduction
{
    class MutableObject
    {
        int attribute;
        public int Attribute { get { return attribute;  } set { attribute = value;  } }
    }
}

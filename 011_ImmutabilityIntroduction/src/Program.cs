/*
 * Shows that a tuple holding a mutable object can still have that object's state changed.
 */
using System;

namespace ImmutabilityIntroduction
{
    class Program
    {
        static void Main(string[] args)
        {
            Tuple<int, int> tupleOne = new Tuple<int, int>(12, 11);


            int one = 12;
            Tuple<int, MutableObject> tupleTwo = null;

            {

                MutableObject numberTwo = new MutableObject();
                numberTwo.Attribute = 25;
                tupleTwo = new Tuple<int, MutableObject>(one, numberTwo);
            }

            // Item2 itself cannot be reassigned, yet its Attribute changes from 25 to 14.
            tupleTwo.Item2.Attribute = 14;
            
        }
    }
}

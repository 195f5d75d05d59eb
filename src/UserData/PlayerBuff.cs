/*
 * Holds a pair of numeric modifiers, one for time and one for appearance, each an operation code
 * plus an integer operand that DoCompute applies.
 */
using System;
using UnityEngine;

namespace UserData
{
    public class PlayerBuff
    {
        int TimeCompute;
        int AppearCompute;

        int TimeValue;
        int AppearValue;

        Boolean isEmpty = true;

        public PlayerBuff(int tc, int ac, int tv, int av, Boolean empty)
        {
            TimeCompute = tc;
            AppearCompute = ac;
            TimeValue = tv;
            AppearValue = av;
            isEmpty = empty;
        }


        /// <summary>
        /// True when the buff was made with a trait, not empty.
        /// </summary>
        public Boolean CheckThisIsNotEmpty()
        {
            return !isEmpty;
        }

        public float DoCompute(Boolean isTimeCompute, float computeValue)
        {
            float temp = computeValue;
            int Method = isTimeCompute ? TimeCompute : AppearCompute;
            int Value = isTimeCompute ? TimeValue : AppearValue;

            // Codes are 0 add, 1 subtract, 2 multiply and 3 divide. A non-positive operand turns
            // multiply and divide into no-ops: 10 with code 3 and value 2 gives 5, but value 0
            // gives 10. Unknown codes return the input unchanged.
            switch (Method)
            {
                case 0:
                    temp += Value;
                    break;
                case 1:
                    temp -= Value;
                    break;
                case 2:
                    temp = Value > 0 ? temp * Value : temp;
                    break;
                case 3:
                    temp = Value > 0 ? temp / Value : temp;
                    break;
                default:
                    break;
            }

            return temp;
        }




    }
}

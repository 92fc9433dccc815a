/*
 * Holds a three-float vector and converts it to and from comma-separated "x,y,z" text. Validate
 * checks such text without building a vector.
 */
using System;

namespace DropTeamEditor
{
    public class Vec3
    {
        public Vec3()
        {
        }

        public override String ToString()
        {
            // For x=1, y=2.5 and z=-3 this returns "1,2.5,-3".
            return "" + this.x + "," + this.y + "," + this.z;
        }

        public static Vec3 Parse(String text)
        {
            Vec3 result = new Vec3();
            
            String[] components = text.Split(',');
            // Text that does not split into exactly three parts returns the zero vector. A part
            // that fails to parse skips the assignments after it, so "1,2,abc" yields x=1, y=2,
            // z=0. Null text throws from Split.
            if(components.Length == 3)
            {
                try
                {
                    result.x = float.Parse(components[ 0 ]);
                    result.y = float.Parse(components[ 1 ]);
                    result.z = float.Parse(components[ 2 ]);
                }
                catch(Exception )
                {
                }
            }

            return result;
        }

        public static bool Validate(String text)
        {
            // The result is true only when the text splits into exactly three parts that each
            // parse as a float; null text gives false.
            bool result = false;
            if(text != null)
            {
                String[] components = text.Split(',');
                if(components != null && components.Length == 3)
                {
                    try
                    {
                        float.Parse( components[ 0 ] );
                        float.Parse( components[ 1 ] );
                        float.Parse( components[ 2 ] );
                        result = true;
                    }
                    catch( Exception )
                    {
                    }
                }
            }
            return result;
        }
        public float x;
        public float y;
        public float z;
    }
}

/*
 * Identifies a map node by city, branch and level, and converts it to and from the zero-padded
 * string form that CityProgress uses as a dictionary key. Equality compares the three fields, and
 * the hash reuses the packed number from ToFormattedId.
 */
using System;

namespace alsanor.spiritbubbles.city
{
    [Serializable]
    public struct NodePath : IEquatable<NodePath>
    {
        public int city;
        public int branch;
        public int level;

        public NodePath(int city, int branch, int level)
        {
            this.city = city;
            this.branch = branch;
            this.level = level;
        }

        /** Checks whether the NodePath is valid or not. */
        public bool IsValid()
        {
            // All three fields must be positive, so the default (0,0,0) that Parse returns on
            // failure counts as invalid.
            return this.city > 0 && this.branch > 0 && this.level > 0;
        }

        public bool IsOnTheMainBranch()
        {
            return this.branch == 1;
        }

        public override string ToString()
        {
            // Each field is padded to at least 3 digits: (1,1,80) gives "001-001-080", and values
            // of 1000 or more print wider.
            return string.Format("{0:D3}-{1:D3}-{2:D3}", this.city, this.branch, this.level);
        }

        public static NodePath Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return new NodePath();
            }

            // A negative field adds a leading '-', so its string splits into more than 3 parts and
            // parses to the default path.
            string[] strings = s.Split('-');
            if (strings.Length != 3)
            {
                return new NodePath();
            }

            int[] intArray = new int[3];
            bool isValidParse = true;
            for (int i = 0; i < 3; i++)
            {
                isValidParse = int.TryParse(strings[i], out intArray[i]);
                if (!isValidParse)
                {
                    break;
                }
            }
            if (isValidParse)
            {
                return new NodePath(intArray[0], intArray[1], intArray[2]);
            }

            return new NodePath();
        }

        public int ToFormattedId()
        {
            // (1,2,3) gives 3 + 2000 + 100000 = 102003. The packing is unique only while level is
            // below 1000 and branch below 100; otherwise distinct paths can share an id.
            return this.level + this.branch *1000 + this.city * 100000;
        }

        /** Converts 1-2-3 into 1003 */
        public int ToCityAndLevel()
        {
            return this.level + this.city * 1000;
        }

        public override bool Equals(object other)
        {
            if (!(other is NodePath))
            {
                return false;
            }
            var v = (NodePath)other;
            return this.Equals(v);
        }

        public bool Equals(NodePath other)
        {
            return this.city == other.city &&
                this.branch == other.branch &&
                this.level == other.level;
        }

        public override int GetHashCode()
        {
            return this.ToFormattedId();
        }

        public static bool operator ==(NodePath a, NodePath b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(NodePath a, NodePath b)
        {
            return !a.Equals(b);
        }

    }
}

/*
 * Holds a target station and an integer length, both set by the public constructor and read-only
 * from outside.
 */
using LordaLia.SelmeRio.DataModel;

namespace LordaLia.SelmeRio.Model
{
    public class Link
    {
        private Link() { }
        public Link(Station targetStation, int length)
        {
            Target = targetStation;
            Length = length;
        }
        public Station Target { get; private set; }
        public int Length { get; private set; }
    }
}

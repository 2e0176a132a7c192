/*
 * Defines a named event that displays as its Name, or as its type name when unnamed, and a struct
 * carrying three command strings.
 */
using System;

namespace BraviDor.Data
{
    public class Event
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return base.ToString();
            }
            else
            {
                return Name;
            }
        }
    }

    public struct EventCommand
    {
        public string Begin { get; set; }
        public string Process { get; set; }
        public string End { get; set; }
    }
}

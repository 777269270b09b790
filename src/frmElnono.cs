/*
 * Constants for the service's name and menu name, and a fixed GUID identifier.
 */
using System;

namespace elnono
{
    public class frmElnono
    {
        public const string ServiceName = "elnono";
        public const string MenuName = "elnono";
        public static readonly Guid ServiceId1 = new Guid("9a6077f4-a82d-4fdd-ba27-3acdc4c32be4");
    }
}

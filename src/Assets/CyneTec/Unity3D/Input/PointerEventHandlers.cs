/*
 * Declares the manipulated-event delegate, which passes the sender and a list of Pointer objects.
 */
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.Input
{
    public delegate void ManipulatedEventHandler(object sender, List<Pointer> args);
}

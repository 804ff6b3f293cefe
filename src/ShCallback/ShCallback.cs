/*
 * Three callback shapes: no argument, a UnityEngine.Object, or any object.
 */
using System;

namespace ShCallback
{
    public delegate void shCallback();
    public delegate void shCallbackObject(UnityEngine.Object data);
    public delegate void shCallbackParam(object data);
}

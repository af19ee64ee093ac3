/*
 * Marker attribute with no members, carrying no data of its own.
 */
using System;

namespace Drarinia.Client.Basic.Basic
{
    public class IgnoreAttribute : Attribute
    {
    }
}

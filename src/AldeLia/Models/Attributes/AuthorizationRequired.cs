/*
 * Two marker attributes with no members; they carry no data of their own.
 */
using System;

namespace AldeLia.Models.Attributes
{
    public class AuthorizationRequired : Attribute { }
    
    public class UnauthorizedRequired : Attribute { }
}

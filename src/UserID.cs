using UnityEngine;
using System.Security.Cryptography;


public class UserID {
    private int t;

    public UserID(int t) {
        this.t = t;
    }

    public override bool Equals(object obj) {
        UserID userId = obj as UserID;
        if (userId != null) {
            return userId.t == this.t;
        }
        return false;
    }

    public override int GetHashCode() {
        return this.t.GetHashCode();
    }

    /// <summary>
    /// A null reference and an id of zero both count as empty.
    /// </summary>
    internal static bool IsNull(UserID user_id) {
        if (user_id == null) {
            return true;
        }
        return user_id.t == 0;
    }

    internal int GetValue() {
        return this.t;
    }

    public override string ToString() {
        return base.ToString() + "  value:" + this.t;
    }

    public static bool operator ==(UserID l, UserID r) {
        // Casting to object makes the null checks compare references; testing l against null
        // directly would re-enter this operator and recurse forever.
        object o_l = (object)l;
        object o_r = (object)r;
        if (o_l != null && o_r != null) {
            return l.t == r.t;
        } else if (o_l == null && o_r == null) {
            return true;
        }
        return false;
    }

    public static bool operator !=(UserID l, UserID r) {
        return !(l == r);
    }
}

/*
 * Wraps an int as a user identifier that compares by value: Equals, GetHashCode and the == and !=
 * operators all look only at the stored int, so two separate instances holding 5 are equal. IsNull
 * treats a null reference and a stored zero alike as absent.
 */
using UnityEngine;
using System.Security.Cryptography;


public class UserID {
    private int value;

    public UserID(int value) {
        this.value = value;
    }

    public override bool Equals(object obj) {
        // The as cast yields null for any non-UserID argument, so such objects compare unequal
        // instead of throwing.
        UserID userId = obj as UserID;
        if (userId != null) {
            return userId.value == this.value;
        }
        return false;
    }

    public override int GetHashCode() {
        return this.value.GetHashCode();
    }

    internal static bool IsNull(UserID user_id) {
        if (user_id == null) {
            return true;
        }
        return user_id.value == 0;
    }

    internal int GetValue() {
        return this.value;
    }

    public override string ToString() {
        // The object base prints the type name, giving for example "UserID  value:7".
        return base.ToString() + "  value:" + this.value;
    }

    public static bool operator ==(UserID l, UserID r) {
        // Held as object, the null checks compare references; testing l against null directly
        // would re-enter this operator and recurse forever.
        object o_l = l;
        object o_r = r;
        if (o_l != null && o_r != null) {
            return l.value == r.value;
        } else if (o_l == null && o_r == null) {
            return true;
        }
        return false;
    }

    public static bool operator !=(UserID l, UserID r) {
        return !(l == r);
    }
}

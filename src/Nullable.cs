using UnityEngine;

public class Nullable {

//Implicit conversion to bool allows us to use if(myVariable) 
    public static implicit operator bool(Nullable o) {
        // Plain reference check, so if (x) is false only for null.
        return ( o != null );
    }
}

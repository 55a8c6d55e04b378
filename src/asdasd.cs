/*
 * Empty StateMachineBehaviour subclass that adds nothing to its base.
 */
using UnityEngine;

public class asdasd : StateMachineBehaviour
{

}

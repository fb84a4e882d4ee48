/*
 * Declares a set of InControl actions for the face buttons, bumpers, triggers, start, a catch-all
 * action and two sticks. Each stick's four directions are combined into a two-axis action. The
 * constructor only creates and names the actions, with no bindings. CreateWithDefaultBindings
 * builds an instance and attaches controller and keyboard defaults, swapping bumpers and triggers
 * when DevUtils.isPS4() is true. It also sets how listening for new bindings accepts, rejects and
 * reports them. Callers such as PlayerBindings get their instances from that factory, not from the
 * bare constructor.
 */
using InControl;
using UnityEngine;




namespace GamepadBinding
{
    public class Bindings : PlayerActionSet
    {
       
        public PlayerAction A;
        public PlayerAction B;
        public PlayerAction X;
        public PlayerAction Y;

        /// <summary>
        /// The single direction actions are private, so outside code reads them only through move
        /// and rightMove, for example move.Up.
        /// </summary>
        private PlayerAction left;
        private PlayerAction right;
        private PlayerAction up;
        private PlayerAction down;

        public PlayerAction leftBumper;
        public PlayerAction rightBumper;
        public PlayerAction leftTrigger;
        public PlayerAction rightTrigger;

        public PlayerTwoAxisAction move;
        public PlayerAction start;
        public PlayerAction anyKey;

        // -----
        public PlayerTwoAxisAction rightMove;
        private PlayerAction rightStickLeft;
        private PlayerAction rightStickRight;
        private PlayerAction rightStickUp;
        private PlayerAction rightStickDown;

        public Bindings()
        {
            A = CreatePlayerAction("A");
            B = CreatePlayerAction("B");
            X = CreatePlayerAction("X");
            Y = CreatePlayerAction("Y");


            left = CreatePlayerAction("Move Left");
            right = CreatePlayerAction("Move Right");
            up = CreatePlayerAction("Move Up");
            down = CreatePlayerAction("Move Down");


            leftBumper = CreatePlayerAction("BumperLeft");
            rightBumper = CreatePlayerAction("BumperRight");

            leftTrigger = CreatePlayerAction("leftTrigger");
            rightTrigger = CreatePlayerAction("rightTrigger");

            // CreateTwoAxisPlayerAction takes negative X, positive X, negative Y, positive Y. Here
            // down drives Y below zero and up drives it above.
            move = CreateTwoAxisPlayerAction(left, right, down, up);

            
            // Up, Down, Left and Right on move count as pressed only past half deflection. A stick
            // pushed 0.3 upward leaves move.Up unpressed, while 0.6 presses it.
            move.StateThreshold = 0.5f;

            anyKey = CreatePlayerAction("anyKey");

            start = CreatePlayerAction("start");

            // -------
            rightStickLeft = CreatePlayerAction("Move analogic Left");
            rightStickRight = CreatePlayerAction("Move analogic Right");
            rightStickUp = CreatePlayerAction("Move analogic  Up");
            rightStickDown = CreatePlayerAction("Move analogic Down");

            rightMove = CreateTwoAxisPlayerAction(rightStickLeft, rightStickRight, rightStickUp, rightStickDown);
            rightMove.StateThreshold = 0.5f;


        }
        public static Bindings CreateWithDefaultBindings()
        {
            Bindings playerActions = new Bindings();

            // A accepts the first face button or keypad Enter, and B accepts the second face
            // button or Escape. Escape also ends listening in OnBindingFound below.
            playerActions.A.AddDefaultBinding(InputControlType.Action1);
            playerActions.A.AddDefaultBinding(Key.PadEnter);

            playerActions.B.AddDefaultBinding(InputControlType.Action2);
            playerActions.B.AddDefaultBinding(Key.Escape);

            playerActions.X.AddDefaultBinding(InputControlType.Action3);
            playerActions.Y.AddDefaultBinding(InputControlType.Action4);

            // Each direction gets three sources: the left stick, the d-pad and the arrow keys. Any
            // of them drives move.
            playerActions.left.AddDefaultBinding(InputControlType.LeftStickLeft);
            playerActions.right.AddDefaultBinding(InputControlType.LeftStickRight);
            playerActions.up.AddDefaultBinding(InputControlType.LeftStickUp);
            playerActions.down.AddDefaultBinding(InputControlType.LeftStickDown);

            playerActions.left.AddDefaultBinding(InputControlType.DPadLeft);
            playerActions.right.AddDefaultBinding(InputControlType.DPadRight);
            playerActions.up.AddDefaultBinding(InputControlType.DPadUp);
            playerActions.down.AddDefaultBinding(InputControlType.DPadDown);

            
            playerActions.left.AddDefaultBinding(Key.LeftArrow);
            playerActions.right.AddDefaultBinding(Key.RightArrow);
            playerActions.up.AddDefaultBinding(Key.UpArrow);
            playerActions.down.AddDefaultBinding(Key.DownArrow);

            playerActions.start.AddDefaultBinding(InputControlType.Start);

            playerActions.start.AddDefaultBinding(InputControlType.ButtonStart);
            

            // In the PS4 branch, the bumper actions take the trigger controls and the trigger
            // actions take the bumper controls, and no keyboard keys are added. Otherwise the
            // mapping is direct. Tab is added to the right bumper and Home and End to the right
            // trigger. The left trigger gets no key.
            if (DevUtils.isPS4() )
            {
                playerActions.leftBumper.AddDefaultBinding(InputControlType.LeftTrigger);
                playerActions.rightBumper.AddDefaultBinding(InputControlType.RightTrigger);
                playerActions.leftTrigger.AddDefaultBinding(InputControlType.LeftBumper);
                playerActions.rightTrigger.AddDefaultBinding(InputControlType.RightBumper);
            }
            else
            {
                playerActions.leftBumper.AddDefaultBinding(InputControlType.LeftBumper);
                playerActions.rightBumper.AddDefaultBinding(InputControlType.RightBumper);

                playerActions.rightBumper.AddDefaultBinding(Key.Tab);

                playerActions.leftTrigger.AddDefaultBinding(InputControlType.LeftTrigger);

                playerActions.rightTrigger.AddDefaultBinding(Key.Home);

                playerActions.rightTrigger.AddDefaultBinding(InputControlType.RightTrigger);
                playerActions.rightTrigger.AddDefaultBinding(Key.End);
            }

            // anyKey covers the four face buttons, the d-pad and Start, but not the sticks,
            // bumpers or triggers.
            playerActions.anyKey.AddDefaultBinding(InputControlType.Action1);
            playerActions.anyKey.AddDefaultBinding(InputControlType.Action2);
            playerActions.anyKey.AddDefaultBinding(InputControlType.Action3);
            playerActions.anyKey.AddDefaultBinding(InputControlType.Action4);
            playerActions.anyKey.AddDefaultBinding(InputControlType.DPadLeft);
            playerActions.anyKey.AddDefaultBinding(InputControlType.DPadRight);
            playerActions.anyKey.AddDefaultBinding(InputControlType.DPadUp);
            playerActions.anyKey.AddDefaultBinding(InputControlType.DPadDown);

            playerActions.anyKey.AddDefaultBinding(InputControlType.Start);

            // -------
            playerActions.rightStickLeft.AddDefaultBinding(InputControlType.RightStickLeft);
            playerActions.rightStickRight.AddDefaultBinding(InputControlType.RightStickRight);
            playerActions.rightStickUp.AddDefaultBinding(InputControlType.RightStickUp);
            playerActions.rightStickDown.AddDefaultBinding(InputControlType.RightStickDown);
            // --------

            playerActions.ListenOptions.IncludeUnknownControllers = true;
            // While listening, an action may end up with at most four bindings.
            playerActions.ListenOptions.MaxAllowedBindings = 4;

            // A binding found while listening is accepted by returning true. Escape instead stops
            // the listen and is refused, so it works as the cancel key and can never be bound this
            // way.
            playerActions.ListenOptions.OnBindingFound = ( action, binding ) => {
    	        if (binding == new KeyBindingSource( Key.Escape )) {
                    action.StopListeningForBinding();
                    return false;
                }
                return true; 
            };
            
    


            playerActions.ListenOptions.OnBindingAdded += ( action, binding ) => {
	            Debug.Log( "Binding added... " + binding.DeviceName + ": " + binding.Name );
            };
            
            playerActions.ListenOptions.OnBindingRejected += ( action, binding, reason ) => {
                Debug.Log("Binding rejected... " + reason);
            };

            return playerActions;
        }
    }
}

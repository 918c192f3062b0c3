// Stand-in for CN Controls' CNJoystick, the on-screen joystick; not the real library.
public class CNJoystick : CNAbstractController { }

// STAND-IN for the Xbox 360 pad, which these machines do not have. Loaded into the game's
// process as a .NET startup hook (DOTNET_STARTUP_HOOKS=<path to VirtualPad.dll>), it waits until
// MonoGame has started SDL's game-controller subsystem, then plugs SDL virtual joysticks with a
// game-controller mapping, so MonoGame sees Xbox-style pads. It reads one command a line from
// standard input:
//   plug N | unplug N                          N is 1 to 4
//   press N BUTTON | release N BUTTON | tap N BUTTON
//   stick N Left|Right X Y                     X and Y from -1 to 1, Y up positive
//   trigger N Left|Right V                     V from 0 to 1
//   wait SECONDS
// '#' starts a comment. Tests call Pads.Execute in-process instead.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

/// <summary>
/// The startup hook's entry point: the pad commands run on a thread of their own.
/// </summary>
internal class StartupHook
{
    public static void Initialize()
    {
        Thread thread = new Thread(() =>
        {
            VirtualPad.Pads.WaitForSdl();
            VirtualPad.Pads.Run(Console.In);
        });
        thread.IsBackground = true;
        thread.Start();
    }
}

namespace VirtualPad
{
    public static class Pads
    {
        const string SdlName = "SDL2";
        const uint SDL_INIT_GAMECONTROLLER = 0x00002000;
        const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
        const int AxisCount = 6;
        const int ButtonCount = 15;
        const int LeftTrigger = 4;
        const int RightTrigger = 5;

        // SDL's standard game-controller order; the mapping below names them in this order.
        static readonly string[] buttonNames =
        {
            "A", "B", "X", "Y", "Back", "Guide", "Start", "LeftStick", "RightStick",
            "LeftShoulder", "RightShoulder", "DPadUp", "DPadDown", "DPadLeft", "DPadRight"
        };
        const string Mapping = "a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,leftstick:b7,rightstick:b8," +
            "leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,dpright:b14," +
            "leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:a4,righttrigger:a5,";

        static readonly IntPtr[] joysticks = new IntPtr[4];
        static readonly object padLock = new object();

        [StructLayout(LayoutKind.Sequential)]
        unsafe struct JoystickGuid
        {
            public fixed byte data[16];
        }

        [DllImport(SdlName)] static extern uint SDL_WasInit(uint flags);
        [DllImport(SdlName)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SdlName)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(SdlName)] static extern int SDL_NumJoysticks();
        [DllImport(SdlName)] static extern JoystickGuid SDL_JoystickGetDeviceGUID(int deviceIndex);
        [DllImport(SdlName)] static extern void SDL_JoystickGetGUIDString(JoystickGuid guid, byte[] text, int size);
        [DllImport(SdlName)] static extern int SDL_JoystickGetDeviceInstanceID(int deviceIndex);
        [DllImport(SdlName)] static extern int SDL_GameControllerAddMapping(string mapping);
        [DllImport(SdlName)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SdlName)] static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(SdlName)] static extern int SDL_JoystickInstanceID(IntPtr joystick);
        [DllImport(SdlName)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SdlName)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        static Pads()
        {
            NativeLibrary.SetDllImportResolver(typeof(Pads).Assembly, Resolve);
        }

        /// <summary>
        /// Binds to the SDL library that MonoGame loaded, found in the process's own map.
        /// </summary>
        static IntPtr Resolve(string name, Assembly assembly, DllImportSearchPath? path)
        {
            if (name != SdlName)
                return IntPtr.Zero;
            string loaded = LoadedSdl();
            return NativeLibrary.Load(loaded ?? "libSDL2-2.0.so.0");
        }

        static string LoadedSdl()
        {
            foreach (string line in File.ReadLines("/proc/self/maps"))
            {
                int start = line.IndexOf('/');
                if (start >= 0 && line.IndexOf("libSDL2-2.0.so", start) >= 0)
                    return line.Substring(start).Trim();
            }
            return null;
        }

        /// <summary>
        /// Returns once MonoGame has loaded SDL and started its game-controller subsystem.
        /// </summary>
        public static void WaitForSdl()
        {
            while (LoadedSdl() == null || SDL_WasInit(SDL_INIT_GAMECONTROLLER) == 0)
                Thread.Sleep(50);
        }

        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
                Execute(line);
        }

        /// <summary>
        /// Carries out one command line; a line it cannot read is reported on standard error and
        /// skipped (false).
        /// </summary>
        public static bool Execute(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0)
                line = line.Substring(0, hash);
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            try
            {
                lock (padLock)
                {
                    if (Apply(words))
                        return true;
                }
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            Console.Error.WriteLine("VirtualPad: cannot read '" + line.Trim() + "'");
            return false;
        }

        static bool Apply(string[] w)
        {
            string verb = w[0].ToLowerInvariant();
            if (verb == "wait" && w.Length == 2)
            {
                Thread.Sleep((int)(Number(w[1], 0, 86400) * 1000));
                return true;
            }
            if (w.Length < 2)
                return false;
            int pad = int.Parse(w[1], CultureInfo.InvariantCulture) - 1;
            if (pad < 0 || pad > 3)
                return false;
            if (verb == "plug" && w.Length == 2)
                return Plug(pad);
            if (verb == "unplug" && w.Length == 2)
                return Unplug(pad);
            if (joysticks[pad] == IntPtr.Zero)
                return false;
            if ((verb == "press" || verb == "release" || verb == "tap") && w.Length == 3)
            {
                int button = Array.FindIndex(buttonNames, b => string.Equals(b, w[2], StringComparison.OrdinalIgnoreCase));
                if (button < 0)
                    return false;
                if (verb != "release")
                    SDL_JoystickSetVirtualButton(joysticks[pad], button, 1);
                if (verb == "tap")
                {
                    Thread.Sleep(200);
                    SDL_JoystickSetVirtualButton(joysticks[pad], button, 0);
                }
                if (verb == "release")
                    SDL_JoystickSetVirtualButton(joysticks[pad], button, 0);
                return true;
            }
            int side = w.Length > 2 ? Side(w[2]) : -1;
            if (verb == "stick" && w.Length == 5 && side >= 0)
            {
                // SDL's Y axis points down; XNA's points up.
                SDL_JoystickSetVirtualAxis(joysticks[pad], side * 2, (short)(Number(w[3], -1, 1) * 32767));
                SDL_JoystickSetVirtualAxis(joysticks[pad], side * 2 + 1, (short)(-Number(w[4], -1, 1) * 32767));
                return true;
            }
            if (verb == "trigger" && w.Length == 4 && side >= 0)
            {
                // A trigger axis runs over the whole range, released at the bottom.
                SDL_JoystickSetVirtualAxis(joysticks[pad], LeftTrigger + side, (short)(-32768 + Number(w[3], 0, 1) * 65535));
                return true;
            }
            return false;
        }

        static int Side(string word)
        {
            if (string.Equals(word, "Left", StringComparison.OrdinalIgnoreCase))
                return 0;
            if (string.Equals(word, "Right", StringComparison.OrdinalIgnoreCase))
                return 1;
            return -1;
        }

        static double Number(string word, double min, double max)
        {
            double value = double.Parse(word, CultureInfo.InvariantCulture);
            if (value < min || value > max)
                throw new FormatException();
            return value;
        }

        static bool Plug(int pad)
        {
            if (joysticks[pad] != IntPtr.Zero)
                return true;
            int device = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, AxisCount, ButtonCount, 0);
            if (device < 0)
                return false;
            byte[] guid = new byte[33];
            SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(device), guid, guid.Length);
            SDL_GameControllerAddMapping(Encoding.ASCII.GetString(guid).TrimEnd('\0') + ",VirtualPad," + Mapping);
            joysticks[pad] = SDL_JoystickOpen(device);
            SDL_JoystickSetVirtualAxis(joysticks[pad], LeftTrigger, -32768);
            SDL_JoystickSetVirtualAxis(joysticks[pad], RightTrigger, -32768);
            return joysticks[pad] != IntPtr.Zero;
        }

        static bool Unplug(int pad)
        {
            if (joysticks[pad] == IntPtr.Zero)
                return true;
            int instance = SDL_JoystickInstanceID(joysticks[pad]);
            SDL_JoystickClose(joysticks[pad]);
            joysticks[pad] = IntPtr.Zero;
            for (int i = 0; i < SDL_NumJoysticks(); i++)
            {
                if (SDL_JoystickGetDeviceInstanceID(i) == instance)
                    return SDL_JoystickDetachVirtual(i) == 0;
            }
            return false;
        }
    }
}

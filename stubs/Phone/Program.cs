// The phone stand-in's console: starts the phone and reads commands, one a line (see README).
using Phone;

string data = "run/phone", state = "run/server.json";
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--data") data = args[i + 1];
    else if (args[i] == "--server-state") state = args[i + 1];
}
using var phone = new PhoneDevice(data, state);
Console.Write(phone.Render());
string line;
while (!phone.Quit && (line = Console.ReadLine()) != null)
    Console.Write(phone.Send(line));

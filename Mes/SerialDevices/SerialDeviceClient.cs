/*
 * Drives a serial-attached device through a text command protocol. OpenPort configures and opens a
 * COM port, then sends a fixed probe command and counts the port as open only if the device
 * answers without an error reply. Every public command builder assembles a short ASCII command and
 * passes it to SendCommand. SendCommand appends a two-digit XOR checksum and a carriage return,
 * writes the frame, waits, reads back whatever arrived, and turns "N..S" error replies into
 * messages. The string helpers (hex digits, pair swapping, reversal, character translation) are
 * standalone conversions that none of the command methods call.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace SerialDevices
{  
  /// <summary>
  /// Holds one SerialPort for its whole lifetime; OpenPort and ClosePort reconfigure and reopen
  /// that same instance rather than creating new ones.
  /// </summary>
  internal class SerialDeviceClient  
  {
    private SerialPort serialPort;
    /// <summary>
    /// Set to true only after OpenPort's probe command succeeds, and read by ClosePort to decide
    /// whether Close is called.
    /// </summary>
    private Boolean isOpen;

    public SerialDeviceClient()
    {
      serialPort = new SerialPort();
      isOpen = false;
    }

    /// <summary>获取字符串的异或校验（十六进制两个字符）</summary>
    /// <param name="str">待校验的字符</param>
    /// <returns>校验位（两个十六进制字符）</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string ComputeXorChecksum(string str)
    {
      // Seeds the XOR with the first character, so str must be non-empty. For example, "AB" gives
      // 0x41 ^ 0x42 = 0x03, which the return line formats as "03".
      int xor = 0;
      char[] arr = str.ToCharArray();
      xor = arr[0];

      for (int i = 1; i < str.Length; i++)
      {
        xor = xor ^ arr[i];
      }
      // Splits the value into its high and low nibble, each rendered as one uppercase hex digit.
      // This assumes ASCII input so that the XOR stays below 256.
      return ToHexDigit(xor / 16) + ToHexDigit(xor % 16);
    }
    /// <summary>转换为十六进制数（0-15）</summary>
    /// <param name="num">0-15 的整数</param>
    /// <returns>十六进制字符，超出范围返回空</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ToHexDigit(int num)
    {
      // Out-of-range input yields an empty string rather than an exception, so callers
      // concatenating digits get a shorter result.
      if (num < 0 || num > 15)
      {
        return "";
      }
      else if (num < 10) return num.ToString();
      else
      {
        char c = 'A';
        // Offsets from 'A', so 10 gives 'A' and 11 gives 'B', up to 15 giving 'F'.
        c = (char)(c + (ushort)(num - 10));
        return c.ToString();
      }
    }
    /// <summary>大小端对调（两个两个调）</summary>
    /// <param name="sstr">对调的字符</param>
    /// <returns>对调后的字符</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string SwapCharPairs(string sstr)
    {
      string rets = "";
      // Strings of up to two characters are returned unchanged.
      if (sstr.Length <= 2) return sstr;
      else
      {
        // Walks backwards two characters at a time, so "123456" becomes "563412". With an odd
        // length, the last step takes the lone first character: "12345" becomes "45" + "23" + "1"
        // = "45231".
        for (int i = sstr.Length; i > 0; i -= 2)
          if (i == 1)
            rets += sstr.Substring(0, 1);
          else
            rets += sstr.Substring(i - 2, 2);
        return rets;
      }
    }
    /// <summary>整数转16进制4字符</summary>
    /// <param name="value">整数</param>
    /// <returns>16进制字符</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ToHex4(Int32 value)
    {
      // Convert.ToString with base 16 produces lowercase digits, so 255 gives "00ff". PadLeft only
      // pads and never truncates, so 70000 gives "11170" and negative values give eight
      // characters.
      return Convert.ToString(value, 16).PadLeft(4, '0');
    }
    /// <summary>16进制字符转int32</summary>
    /// <param name="hexstr">16进制字符</param>
    /// <returns>整数</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Int32 ParseHex(string hexstr)
    {
      // Throws FormatException on non-hex text, and OverflowException if the value does not fit in
      // 32 bits.
      return Convert.ToInt32(hexstr, 16);
    }
    /// <summary>字符串倒序（a1b2c3转成3c2b1a）</summary>
    /// <param name="s">正序字符</param>
    /// <returns>倒序字符</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ReverseString(string s)
    {
      int len = s.Length;
      string _str = "";
      // Builds the result by repeated concatenation from the last character back to the first,
      // e.g. "a1b2c3" becomes "3c2b1a".
      for (int i = 0; i < len; i++)
        _str += s[len - i - 1].ToString();
      return _str;
    }
    /// <summary>逐字符转换为发送的十六进制字节（每个字符对应两个十六进制字符）</summary>
    /// <param name="s">十六进制字符（0-F，不带0x）</param>
    /// <returns>转换后的十六进制字符串</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string TranslateChars(string s)
    {
      string rets = "";
      // Maps each input character to a fixed two-character code, so the output is always exactly
      // twice the input length. The match is case-sensitive, so lowercase a-f fall through to the
      // default.
      for (int i = 0; i < s.Length; i++)
      {
        switch (s.Substring(i, 1))
        {
          case "0":
            rets = rets + "EE";
            break;
          case "1":
            rets = rets + "FC";
            break;
          case "2":
            rets = rets + "F9";
            break;
          case "3":
            rets = rets + "F3";
            break;
          case "4":
            rets = rets + "DC";
            break;
          case "5":
            rets = rets + "D5";
            break;
          case "6":
            rets = rets + "D1";
            break;
          case "7":
            rets = rets + "CF";
            break;
          case "8":
            rets = rets + "9C";
            break;
          case "9":
            rets = rets + "95";
            break;
          case "A":
            rets = rets + "91";
            break;
          case "B":
            rets = rets + "8F";
            break;
          case "C":
            rets = rets + "7C";
            break;
          case "D":
            rets = rets + "75";
            break;
          case "E":
            rets = rets + "71";
            break;
          case "F":
            rets = rets + "6F";
            break;
          default:
            // Any character outside 0-9 and uppercase A-F is encoded the same way as "0".
            rets = rets + "EE";  //收到非法字符统一以“0”处理
            break;
        }
      }
      return rets;
    }

    /// <summary>打开串口</summary>
    /// <param name="port">端口</param>
    /// <param name="baud">波特率率</param>
    /// <param name="databit">数据位</param>
    /// <param name="stopbit">停止位 0 0 个，1 1 个,2 1.5 个,3 2 个</param>
    /// <param name="parity">校验 0 NONE,1 ODD,2 EVEN,3 MARK,4 SPACE</param>
    /// <param name="err_str">错误信息</param>
    /// <returns>成功打开返回true</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean OpenPort(Int32 port, Int32 baud, Int32 databit, Int32 stopbit, Int32 parity, ref String err_str)
    {
      // Builds the name from the number, e.g. port 3 becomes "COM3".
      serialPort.PortName = "COM" + port;
      serialPort.BaudRate = baud;

      string device_info = "";
      string errmsg = "";
      // Parity values outside 0-4 leave the port's current parity setting untouched. The same
      // applies to stop-bit values outside 0-3 in the next switch.
      switch (parity)
      {
        case 0:
          serialPort.Parity = Parity.None; break;
        case 1:
          serialPort.Parity = Parity.Odd; break;
        case 2:
          serialPort.Parity = Parity.Even; break;
        case 3:
          serialPort.Parity = Parity.Mark; break;
        case 4:
          serialPort.Parity = Parity.Space; break;
      }

      switch (stopbit)
      {
        case 0:
          try { serialPort.StopBits = StopBits.None; } catch (Exception ex) { err_str = ex.Message; return false; } break;
        case 1:
          serialPort.StopBits = StopBits.One; break;
        case 2:
          serialPort.StopBits = StopBits.OnePointFive; break;
        case 3:
          serialPort.StopBits = StopBits.Two; break;
      }

      serialPort.DataBits = databit;

      try
      {
        // Opening is followed by a probe command. Only if the device gives a non-error reply does
        // the method report success, and on failure the port is closed again so it is not left
        // open with isOpen false.
        serialPort.Open();
        // The probe payload, including its space, is checksummed and framed by SendCommand like
        // any other command. The device's reply is read into device_info and then not used.
        if (!SendCommand("EA 200101" + "0d", ref device_info,
            ref errmsg))
        {
          err_str = "Device error!";
          serialPort.Close();
          return false;
        }

      }
      catch (Exception ex)
      {
        // Exceptions from Open or the probe are reported through err_str. isOpen stays false, so a
        // later ClosePort will not call Close.
        err_str = ex.Message;
        return false;
      }
      isOpen = true;
      return true;
    }
    /// <summary>关闭串口</summary>
    /// <returns>永远返回 true</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean ClosePort()
    {
      // Close is skipped when OpenPort did not complete successfully. Calling this method
      // repeatedly is harmless and always returns true.
      if (isOpen) serialPort.Close();
      isOpen = false;
      return true;
    }
    /// <summary>发送错误码转成错误信息</summary>
    /// <param name="error">错误码</param>
    /// <returns>错误信息</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetErrorMessage(Int32 error)
    {
      // Translates the two-digit decimal code that SendCommand parses from an "N..S" reply. Any
      // code not listed falls through to "Unknown error!".
      switch (error)
      {
        case 21:
          return "Syntax error!";
        case 22:
          return "A string to be printed is too long!";
        case 23:
          return "A numeric value to be printed is too long!";
        case 24:
          return "Incorrectly formatted address was used, or an address outside the user program was specified!";
        case 25:
          return "Incorrectly formatted address was used!";
        case 26:
          return "The command is meaningless!";
        case 27:
          return "The user problem is internally inconsistent!";
        case 28:
          return "Attempt to enter two labels having the same name into a user problem!";
        case 29:
          return "The user problem goes beyond the size permitted by the ACPU!";
        case 30:
          return "Attempt to upload a problem with a checksun error or a program with structural errors!";
        case 40:
          return "Hardware error detected by ACPU!";
        case 41:
          return "Command error at ACPU!";
        case 42:
          return "Command issued during RUN mode or WRITE mode!";
        case 43:
          return "Internal operation error!";
        case 50:
          return "Station number not registered!";
        case 51:
          return "Time out!";
        case 52:
          return "Hardware error!";
        case 53:
          return "Noise interference!";
        case 60:
          return "Bus fault!";
        case 61:
          return "Read writing is in progress!";
        case 62:
          return "Sending command without lock!";
        case 63:
          return "Lock error!";
        case 65:
          return "Protocol fault!";
        case 66:
          return "Command error!";
        case 67:
          return "Main unit fault!";
      }
      return "Unknown error!";
    }
    /// <summary>向串口发送数据并返回收到的数据</summary>
    /// <param name="send_str">发送信息</param>
    /// <param name="rec_str">接收信息</param>
    /// <param name="err_str">错误信息</param>
    /// <returns>成功返回true</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool SendCommand(string send_str, ref string rec_str, ref string err_str)
    {
      string receivestr = "";
      Int32 error_code = 0;
      try
      {
        // Any bytes left from an earlier exchange are discarded first, so they cannot be mistaken
        // for the reply to this command.
        Int32 count = serialPort.BytesToRead;
        //先把串口前面可能残余的数据丢弃
        if (count > 0)
          serialPort.DiscardInBuffer();
        //发送数据
        serialPort.Write(send_str + ComputeXorChecksum(send_str) + "\r");
        // The reply length is sampled once after this fixed 100 ms delay. Bytes arriving later are
        // not part of this read, and if nothing has arrived by then the call fails with "No
        // response".
        System.Threading.Thread.Sleep(100);//等待100ms，让设备返回数据

        count = serialPort.BytesToRead;
        if (count > 0)
        {
          StringBuilder rec = new StringBuilder();
          // The buffer is one byte larger than the sampled count. Reads are capped at that size
          // and repeat until the number of bytes received reaches the sample.
          Byte[] readBuffer = new Byte[count + 1];
          while (error_code < count)
          {
            Int32 n = serialPort.Read(readBuffer, 0, count + 1);
            rec.Append(System.Text.Encoding.ASCII.GetString(readBuffer, 0, n));
            // error_code serves here as the running byte total for the read loop, before it is
            // reused below for the parsed device error code.
            error_code += n;
          }
          receivestr = rec.ToString();
          // An error reply is recognised by 'N' at index 0 and 'S' at index 3, with a decimal code
          // at indices 4-5. For example, "N01S51..." yields 51, which maps to "Time out!". Replies
          // of five characters or fewer, or not matching this shape, count as success.
          if (receivestr.Length > 5)
            if (receivestr.Substring(0, 1) == "N" && receivestr.Substring(3, 1) == "S")
            {
              // A non-numeric code throws here; the exception is caught below and its message is
              // returned instead.
              error_code = Convert.ToInt16(receivestr.Substring(4, 2));
              //错误的命令,专门做识别判断
              err_str = GetErrorMessage(error_code);
              return false;
            }
        }
        else
        {
          err_str = "No response";
          return false;
        }

      }
      catch (Exception ex)
      {
        err_str = ex.Message;
        return false;
      }
      // rec_str is assigned only on success, so on any failure the caller's variable keeps
      // whatever it held before.
      rec_str = receivestr;
      return true;
    }

    #region <接口>

    /// <summary>发送 BW + 类型字符 + 数据</summary>
    /// <param name="lx">类型字符</param>
    /// <param name="data">数据</param>
    /// <param name="rec_str">返回字符串</param>
    /// <param name="err_str">错误消息</param>
    /// <returns>成功返回true，false时err_str表示错误返回信息</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendCharCommand(Char lx, String data, ref String rec_str, ref String err_str)
    {
      // For example, lx 'X' with data "00101" sends "BWX00101" before the checksum is appended.
      string send_str = "BW";
      send_str += lx.ToString();
      return SendCommand(send_str + data, ref rec_str,
          ref err_str);
    }

    /// <summary>发送 BR + 数据</summary>
    /// <param name="data">数据</param>
    /// <param name="rec_str">读的值</param>
    /// <param name="err_str">错误信息</param>
    /// <returns>成功读返回true 读失败返回false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendPrefixedCommand(string data, ref string rec_str, ref string err_str)
    {
      string send_str = "BR";
      send_str += data;
      return SendCommand(send_str, ref rec_str,
          ref err_str);
    }

    /// <summary>按类型写入一个地址的值</summary>
    /// <param name="lx">类型</param>
    /// <param name="start_add">起始地址</param>
    /// <param name="add_value">写入到地址的值</param>
    /// <param name="rec_str">返回信息</param>
    /// <param name="err_str">出错信息</param>
    /// <returns>成功写返回true 写失败返回false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendValueCommand(string lx, string start_add, string add_value, ref String rec_str, ref String err_str)
    {
      String send_str;
      switch (lx)
      {
        case "D1":
        case "D2":
        case "D3":
        // D1-D4 keep only the digit, so "D3" produces "BW3".
        case "D4": send_str = "BW" + lx.Substring(1, 1); break;
        case "W":
        case "W1":
        // "W" is padded to "W0" while "W1" and "W2" stay as they are, and the value gains a
        // leading "0". For example, "W" with address "0010" and value "123" sends "BEEW000100123".
        case "W2": send_str = "BEE" + lx.PadRight(2, '0'); add_value = "0" + add_value; break;
        case "R": send_str = "BEF"; break;
        case "K": send_str = "BEC"; break;
        case "X":
        case "Y":
        // For bit types, the caller's address and value are discarded. The type letter is used as
        // the address with a fixed "0000" value, giving e.g. "BEEX0000".
        case "M": send_str = "BEE"; start_add = lx; add_value = "0000"; break;
        // Type matching is case-sensitive, so "w" or "d1" is rejected here.
        default: err_str = "Type error!"; return false;

      }
      send_str += start_add + add_value;

      return SendCommand(send_str, ref rec_str,
          ref err_str);
    }


    /// <summary>写入某个地址的值与bit（X/Y/X')，只适合bit</summary>
    /// <param name="lx">X/Y/X'</param>
    /// <param name="start_add">起始地址</param>
    /// <param name="add_value">该地址的值0/1</param>
    /// <param name="rec_str">返回信息</param>
    /// <param name="err_str">出错信息</param>
    /// <returns>成功/失败返回true/false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendAddressedCommand(Char lx, String start_add, String add_value, ref String rec_str, ref String err_str)
    {
      string send_str = "BW";
      // Checks run before anything is sent. The address must be exactly four characters, and the
      // value must be the single character "0" or "1".
      if (start_add.Length != 4)
      {
        err_str = "addr is not 4string!";
        return false;
      }
      if ((add_value != "1") && (add_value != "0"))
      {
        err_str = "value is not 0 or 1!";
        return false;
      }

      // For example, 'Y', "0012", "1" produces "BWY00121".
      send_str = send_str + lx + start_add + add_value;
      return SendCommand(send_str, ref rec_str,
          ref err_str);
    }
    /// <summary>连续写：地址每5个字符一个，值每个1个字符</summary>
    /// <param name="stradd">地址字符</param>
    /// <param name="nums">每个地址对应的值</param>
    /// <param name="rec_str">返回信息</param>
    /// <param name="err_str">出错信息</param>
    /// <returns>成功/失败返回true/false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendBatchCommand(string stradd, string nums, ref String rec_str,
      ref String err_str)
    {
      string send_str = "BM";
      // Each value character pairs with one five-character address. nums "10" therefore needs a
      // ten-character stradd, while empty inputs pass and send just "BM0".
      if (nums.Length * 5 != stradd.Length || stradd.Length % 5 != 0)
      {
        err_str = "D's length error!";
        return false;
      }
      // The entry count is written in decimal without padding, so 12 entries add "12". Whatever
      // count the device expects is not enforced here.
      send_str += nums.Length.ToString();
      for (int i = 0; i < nums.Length; i++)
        send_str += stradd.Substring(i * 5, 5) + nums.Substring(i, 1);
      return SendCommand(send_str, ref rec_str, ref err_str);
    }

    /// <summary>按类型发送删除命令</summary>
    /// <param name="lx">类型</param>
    /// <param name="start_add">起始地址</param>
    /// <param name="add_value">值</param>
    /// <param name="data">附加数据</param>
    /// <param name="rec_str">返回信息</param>
    /// <param name="err_str">出错信息</param>
    /// <returns>成功/失败返回true/false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendExtendedCommand(string lx, string start_add, string add_value, string data,
      ref String rec_str, ref String err_str)
    {
      String send_str;
      switch (lx)
      {
        // D1 is refused before anything is sent. The other types follow the same layout as
        // SendValueCommand, using BC/BF prefixes instead of BW/BE.
        case "D1": err_str = "Type can not be deleted!"; return false;
        case "D2":
        case "D3":
        case "D4": send_str = "BC" + lx.Substring(1, 1); break;
        case "W":
        case "W1":
        case "W2": send_str = "BFE" + lx.PadRight(2, '0'); add_value = "0" + add_value; break;
        case "R": send_str = "BFF"; break;
        case "K": send_str = "BFD"; break;
        case "X":
        case "Y":
        case "M": send_str = "BFE"; start_add = lx; add_value = "0000"; break;
        default: err_str = "Type error!"; return false;
      }

      // The extra data is appended after the value, including for X/Y/M where the address and
      // value were replaced.
      send_str = send_str + start_add + add_value + data;
      return SendCommand(send_str, ref rec_str, ref err_str);
    }

    /// <summary>先发送 BR，再按每5个字符一组发送 BRK 命令</summary>
    /// <param name="amount">数据（长度为5的倍数）</param>
    /// <param name="value_str">读到的值</param>
    /// <param name="err_msg">错误信息</param>
    /// <returns>成功读返回true 读失败返回false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendFiveByteBlock(string amount, ref string value_str, ref string err_msg)
    {
      string send_str = "";
      string rec_str = "";
      string err_str = "";

      send_str = "BR";

      // A bare "BR" is sent first and its reply is discarded on success. On failure, its error
      // text and the unchanged rec_str are passed back.
      if (!SendCommand(send_str, ref rec_str, ref err_str))
      {
        err_msg = err_str;
        value_str = rec_str;
        return false;
      }
      // The length check happens after the "BR" exchange, so "BR" is sent even when amount is
      // invalid. An empty amount passes, since 0 % 5 is 0.
      if (amount.Length % 5 != 0)
      {
        err_msg = "amount length error!";
        return false;
      }

      // The whole amount string goes out in a single "BRK" command, and its raw reply lands
      // directly in value_str.
      send_str = "BRK" + amount;
      return SendCommand(send_str, ref value_str, ref err_msg);
    }

    /// <summary>先发送 BR，再按每6个字符一组发送 BRD 命令</summary>
    /// <param name="amount">数据（长度为6的倍数）</param>
    /// <param name="value_str">读的值</param>
    /// <param name="err_msg">错误信息</param>
    /// <returns>成功读返回true 读失败返回false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean SendSixByteBlock(string amount, ref string value_str, ref string err_msg)
    {
      string send_str = "";
      string rec_str = "";
      string err_str = "";

      send_str = "BR";

      // Same sequence as SendFiveByteBlock: a bare "BR" first, then the length check, then one
      // command.
      if (!SendCommand(send_str, ref rec_str, ref err_str))
      {
        err_msg = err_str;
        value_str = rec_str;
        return false;
      }
      if (amount.Length % 6 != 0)
      {
        err_msg = "amount length error!";
        return false;
      }

      // Sends all of amount in one "BRD" command. An empty amount is accepted.
      send_str = "BRD" + amount;
      return SendCommand(send_str, ref value_str, ref err_msg);
    }


    /// <summary>查询状态</summary>
    /// <param name="rec_str">返回信息</param>
    /// <param name="err_str">出错信息</param>
    /// <returns>成功/失败返回true/false</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean QueryStatus(ref String rec_str, ref String err_str)
    {
      String send_str;
      string status_str = "";
      string status_err = "";
      send_str = "BRR";
      if (!SendCommand(send_str, ref status_str, ref status_err))
      {
        err_str = status_err;
        // SendCommand does not fill status_str on failure, so rec_str is reset to an empty string
        // here.
        rec_str = status_str;
        return false;
      }
      rec_str = status_str;
      return true;
    }

    #endregion </接口>
  }
}

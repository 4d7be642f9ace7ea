/*
 * Owns the shared grid of cells, a row-to-column map of CellData, and keeps it in step between one
 * server and its clients. The server applies writes directly and broadcasts the whole grid every
 * 0.1 seconds of unscaled time. A client's setters send SetCell requests instead of writing, and
 * its map changes only through the server's ExcelData snapshots. Both roles route incoming
 * messages to OnMessageReceived. Start needs Client and Server assigned, and it starts a server
 * session itself when Mode is Server and AutoStartServer is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using NORSAREL.Utils;
using LiteNetLib.Utils;
using NORSAREL.Networking;

/// <summary>
/// A mutable class; GetCellValue hands back the stored instance, so a caller keeping it sees later
/// updates.
/// </summary>
public class CellData
{
	public bool Locked;
	public float Value;
}

public class ExcellentManager : Singleton<ExcellentManager>
{
	public enum ConnectionMode
    {
		Server,
		Client
    }

	public bool AutoStartServer = true;
	public string MyIP = "";
	public string ServerIP = "localhost";

	public NetworkClient Client;
	public NetworkServer Server;
	public ConnectionMode Mode;

	/// <summary>
	/// The outer key is the row and the inner key the column; rows and cells are created on first
	/// write and never removed here.
	/// </summary>
	Dictionary<int, Dictionary<int, CellData>> _excelData = new Dictionary<int, Dictionary<int, CellData>>();

	float _dataRateInSeconds = 0.1f; // Send every 100ms
	/// <summary>
	/// Decremented every frame, even while not sending, so the first snapshot goes out as soon as
	/// the server is ready and the timer is below zero.
	/// </summary>
	float _dataRateTimer;
	
	void Start()
	{
		Client.DataReceived += OnMessageReceived;
		Server.DataReceived += OnMessageReceived;

		// Client mode also takes this local address, so ServerIP stays local until StartSession
		// passes another one.
		MyIP = Server.GetIP();
		ServerIP = MyIP;

		if (Mode == ConnectionMode.Server && AutoStartServer)
        {
			StartSession(ConnectionMode.Server, "");
        }
	}

	void Update()
    {
		// Snapshots go out no more often than every 0.1 s, rounded up to whole frames: at 60 fps,
		// about every seventh frame.
		if (Mode == ConnectionMode.Server && Server.ConnectionReady && _dataRateTimer < 0)
        {
			SendExcelData();
			_dataRateTimer = _dataRateInSeconds;
        }

		_dataRateTimer -= Time.unscaledDeltaTime;
    }

	public bool Ready()
    {
		if (Mode == ConnectionMode.Server)
		{
			return Server.ConnectionReady;
		}
		else
		{
			return Client.IsClientReady;
		}
	}

	public Dictionary<int, Dictionary<int, CellData>> GetAllExcelData()
    {
		return _excelData;
    }

	/// <summary>
	/// An unknown cell gives a fresh locked CellData of 0 that is not stored, so changes to it
	/// don't reach the map.
	/// </summary>
	public CellData GetCellValue(int row, int col)
	{
		if (_excelData.ContainsKey(row) && _excelData[row].ContainsKey(col))
		{
			return _excelData[row][col];
		}

		return new CellData
		{
			Locked = true,
			Value = 0
		};
	}

	/// <summary>
	/// Replaces both the value and the lock. ParseSetCell uses it on the server to apply client
	/// requests.
	/// </summary>
	public void SetCellData(int row, int col, float value, bool locked)
    {
		if (Mode == ConnectionMode.Client)
        {
			SendSetCell(row, col, value, locked);
        }
		else
        {
			if (!_excelData.ContainsKey(row))
			{
				_excelData[row] = new Dictionary<int, CellData>();
			}
			if (!_excelData[row].ContainsKey(col))
			{
				_excelData[row][col] = new CellData
				{
					Locked = locked,
					Value = value
				};
			}
			else
			{
				_excelData[row][col].Value = value;
				_excelData[row][col].Locked = locked;
			}
		}
    }

	/// <summary>
	/// Changes only the value of an existing cell and keeps its lock; initLockAs matters only when
	/// the cell is created. A client sends the lock it knows, or true if the cell is unknown.
	/// </summary>
	public void SetCellValue(int row, int col, float value, bool initLockAs = true)
	{
		if (Mode == ConnectionMode.Client)
        {
			SendSetCell(row, col, value, _excelData.ContainsKey(row) && _excelData[row].ContainsKey(col) ? _excelData[row][col].Locked : true);
        }
		else
        {
			if (!_excelData.ContainsKey(row))
			{
				_excelData[row] = new Dictionary<int, CellData>();
			}
			if (!_excelData[row].ContainsKey(col))
			{
				_excelData[row][col] = new CellData
				{
					Locked = initLockAs,
					Value = value
				};
			}
			else
			{
				_excelData[row][col].Value = value;
			}
		}
	}

	/// <summary>
	/// Counterpart of SetCellValue for the lock flag; a client sends the value it knows, or 0 if
	/// the cell is unknown.
	/// </summary>
	public void LockCell(int row, int col, bool locked, float initValueAs = 0f)
	{
		if (Mode == ConnectionMode.Client)
        {
			SendSetCell(row, col, _excelData.ContainsKey(row) && _excelData[row].ContainsKey(col) ? _excelData[row][col].Value : 0, locked);
        }
		else
        {
			if (!_excelData.ContainsKey(row))
			{
				_excelData[row] = new Dictionary<int, CellData>();
			}
			if (!_excelData[row].ContainsKey(col))
			{
				_excelData[row][col] = new CellData
				{
					Locked = locked,
					Value = initValueAs
				};
			}
			else
			{
				_excelData[row][col].Locked = locked;
			}
		}
	}

	#region Session management

	/// <summary>
	/// A null or empty serverIP keeps the current ServerIP.
	/// </summary>
	public void StartSession(ConnectionMode mode, string serverIP = "")
    {
		Mode = mode;
		if (!string.IsNullOrEmpty(serverIP))
        {
			ServerIP = serverIP;
        }
		if (Mode == ConnectionMode.Server)
        {
			Server.StartServer();
			Debug.Log("Server IP: " + MyIP);
        }
        else
        {
			Client.Connect(ServerIP);
        }
    }

    #endregion

    #region Messaging management

    /// <summary>
    /// The reader arrives already past the opcode, since both parse methods start with the payload.
    /// </summary>
    public void OnMessageReceived(OpCodes opcode, NetDataReader reader, int peerID)
	{
		switch (opcode)
		{
			case OpCodes.Test:
                {
					Debug.Log($"Received message from peerID {peerID}: {reader.GetString(20)}");
                    break;
                }
			case OpCodes.ExcelData: // Update all cells
                {
					ParseExcelData(reader);
					break;
                }
			case OpCodes.SetCell:
                {
					Debug.Log($"Received SetCell from peerID {peerID}");
					ParseSetCell(reader);
					break;
                }
			default:
				break;
		}
	}

    /// <summary>
    /// Layout: opcode, row count, then for each row its number and column count, then for each cell
    /// its column, lock and value. For example, row 8 holding cells 2 and 3 writes 8 and 2, then
    /// two (int, bool, float) triples. ParseExcelData reads in the same order.
    /// </summary>
    void SendExcelData()
    {
		NetDataWriter writer = Server.GetWriter();
		writer.Put((int)OpCodes.ExcelData);
		writer.Put(_excelData.Count); // how many rows in excel

		foreach (var row in _excelData)
		{
			writer.Put(row.Key); // current row number
			var columns = row.Value;
			writer.Put(columns.Count); // how many columns in this row

			foreach (var cell in columns)
			{
				writer.Put(cell.Key); // current column number
				writer.Put(cell.Value.Locked);
				writer.Put(cell.Value.Value);
			}
		}
		Server.SendMessage(writer);
    }

	/// <summary>
	/// Merges rather than replaces, so local cells missing from the snapshot keep their values.
	/// </summary>
	private void ParseExcelData(NetDataReader msg)
    {
		int rows = msg.GetInt();
		for (int i = 0; i < rows; i++)
        {
			int rowNumber = msg.GetInt();

			if (!_excelData.ContainsKey(rowNumber))
            {
				_excelData[rowNumber] = new Dictionary<int, CellData>();
            }

			int columns = msg.GetInt();
			for (int j = 0; j < columns; j++)
            {
				int columNumber = msg.GetInt();

				bool locked = msg.GetBool();
				float value = msg.GetFloat();

				if (!_excelData[rowNumber].ContainsKey(columNumber))
				{
					_excelData[rowNumber][columNumber] = new CellData
					{
						Locked = locked,
						Value = value
					};
				}
				else
				{
					_excelData[rowNumber][columNumber].Locked = locked;
					_excelData[rowNumber][columNumber].Value = value;
				}
			}
        }
	}

	/// <summary>
	/// Writes value before locked, the order ParseSetCell reads in, so the two must change
	/// together.
	/// </summary>
	private void SendSetCell(int row, int col, float value, bool locked)
    {
		Debug.Log("SendSetCall " + Mode.ToString());

		NetDataWriter writer = null;
		if (Mode == ConnectionMode.Server)
        {
			writer = Server.GetWriter();
		}
		else
        {
			writer = Client.GetWriter();
        }
		writer.Put((int)OpCodes.SetCell);
		writer.Put(row);
		writer.Put(col);
		writer.Put(value);
		writer.Put(locked);
		if (Mode == ConnectionMode.Server)
        {
			Server.SendMessage(writer);
		}
		else
        {
			Client.Send(writer);
        }
    }

	/// <summary>
	/// On the server this writes the map directly, and the next snapshot carries the change to
	/// every client.
	/// </summary>
	private void ParseSetCell(NetDataReader msg)
    {
		int row = msg.GetInt();
		int col = msg.GetInt();
		float value = msg.GetFloat();
		bool locked = msg.GetBool();

		// update local model
		SetCellData(row, col, value, locked);
	}
    #endregion
}

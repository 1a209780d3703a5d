/*
 * Stand-in for the Windows libraries that the program calls directly (iphlpapi, wininet, kernel32,
 * user32), for Mono off Windows. The dllmap files beside it (Jalnelin.dll.config,
 * Renvera.exe.config) point those library names here; wsock32's inet_addr goes to libc.
 *
 * Where this machine can, the entries do the real work: the adapters, gateways and ARP table come
 * from getifaddrs, /proc/net/route and /proc/net/arp (or the folder named by JALNELIN_WIN32_NET),
 * and INI files are read for real. The Skype client can't run here: user32 only hands out window
 * message ids and writes the commands sent to Skype's window to standard error.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <time.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <arpa/inet.h>
#include <netinet/in.h>

#define ERROR_SUCCESS 0
#define ERROR_BAD_NET_NAME 67
#define ERROR_BUFFER_OVERFLOW 111
#define ERROR_NO_DATA 232

#define MIB_IF_TYPE_OTHER 1
#define MIB_IF_TYPE_ETHERNET 6
#define MIB_IF_TYPE_PPP 23
#define INTERNET_CONNECTION_LAN 0x02

#define WM_COPYDATA 0x004A

typedef struct IP_ADDR_STRING {
	struct IP_ADDR_STRING *Next;
	char IpAddress[16];
	char IpMask[16];
	uint32_t Context;
} IP_ADDR_STRING;

typedef struct IP_ADAPTER_INFO {
	struct IP_ADAPTER_INFO *Next;
	uint32_t ComboIndex;
	char AdapterName[260];
	char Description[132];
	uint32_t AddressLength;
	unsigned char Address[8];
	uint32_t Index;
	uint32_t Type;
	uint32_t DhcpEnabled;
	IP_ADDR_STRING *CurrentIpAddress;
	IP_ADDR_STRING IpAddressList;
	IP_ADDR_STRING GatewayList;
	IP_ADDR_STRING DhcpServer;
	int32_t HaveWins;
	IP_ADDR_STRING PrimaryWinsServer;
	IP_ADDR_STRING SecondaryWinsServer;
	int64_t LeaseObtained;
	int64_t LeaseExpires;
} IP_ADAPTER_INFO;

typedef struct COPYDATASTRUCT {
	uintptr_t dwData;
	uint32_t cbData;
	void *lpData;
} COPYDATASTRUCT;

static FILE *open_net_file(const char *name)
{
	char path[512];
	const char *dir = getenv("JALNELIN_WIN32_NET");
	snprintf(path, sizeof(path), "%s/%s", dir && *dir ? dir : "/proc/net", name);
	return fopen(path, "r");
}

/* The default gateway of an interface from the routing table; 0 when it has none. */
static int default_gateway(const char *iface, struct in_addr *gateway)
{
	char line[512], name[64];
	unsigned int destination, via, flags;
	int found = 0;
	FILE *f = open_net_file("route");
	if (!f)
		return 0;
	while (!found && fgets(line, sizeof(line), f)) {
		if (sscanf(line, "%63s %x %x %x", name, &destination, &via, &flags) == 4
				&& destination == 0 && (flags & 0x2) && (!iface || strcmp(name, iface) == 0)) {
			gateway->s_addr = via;
			found = 1;
		}
	}
	fclose(f);
	return found;
}

static int read_sys_file(const char *iface, const char *file, char *buf, size_t size)
{
	char path[256];
	FILE *f;
	snprintf(path, sizeof(path), "/sys/class/net/%s/%s", iface, file);
	f = fopen(path, "r");
	if (!f)
		return 0;
	if (!fgets(buf, (int)size, f))
		buf[0] = 0;
	fclose(f);
	return 1;
}

static int parse_mac(const char *text, unsigned char *mac)
{
	unsigned int b[6];
	int i;
	if (sscanf(text, "%x:%x:%x:%x:%x:%x", &b[0], &b[1], &b[2], &b[3], &b[4], &b[5]) != 6)
		return 0;
	for (i = 0; i < 6; i++)
		mac[i] = (unsigned char)b[i];
	return 1;
}

static void fill_adapter(IP_ADAPTER_INFO *info, struct ifaddrs *ifa)
{
	char text[64];
	struct in_addr gateway;

	memset(info, 0, sizeof(*info));
	strncpy(info->AdapterName, ifa->ifa_name, sizeof(info->AdapterName) - 1);
	strncpy(info->Description, ifa->ifa_name, sizeof(info->Description) - 1);
	info->Index = info->ComboIndex = if_nametoindex(ifa->ifa_name);

	if (read_sys_file(ifa->ifa_name, "address", text, sizeof(text)) && parse_mac(text, info->Address))
		info->AddressLength = 6;
	info->Type = MIB_IF_TYPE_OTHER;
	if (read_sys_file(ifa->ifa_name, "type", text, sizeof(text))) {
		if (atoi(text) == 1)
			info->Type = MIB_IF_TYPE_ETHERNET;
		else if (atoi(text) == 512)
			info->Type = MIB_IF_TYPE_PPP;
	}

	inet_ntop(AF_INET, &((struct sockaddr_in *)ifa->ifa_addr)->sin_addr, info->IpAddressList.IpAddress, 16);
	if (ifa->ifa_netmask)
		inet_ntop(AF_INET, &((struct sockaddr_in *)ifa->ifa_netmask)->sin_addr, info->IpAddressList.IpMask, 16);
	strcpy(info->GatewayList.IpAddress, "0.0.0.0");
	strcpy(info->GatewayList.IpMask, "0.0.0.0");
	if (default_gateway(ifa->ifa_name, &gateway)) {
		inet_ntop(AF_INET, &gateway, info->GatewayList.IpAddress, 16);
		strcpy(info->GatewayList.IpMask, "255.255.255.255");
	}
	info->LeaseObtained = info->LeaseExpires = (int64_t)time(NULL);
}

static int is_adapter(struct ifaddrs *ifa)
{
	return ifa->ifa_addr && ifa->ifa_addr->sa_family == AF_INET && !(ifa->ifa_flags & IFF_LOOPBACK);
}

/* iphlpapi: the IPv4 adapters, as a linked list in the caller's buffer */
uint32_t GetAdaptersInfo(IP_ADAPTER_INFO *adapters, uint32_t *size)
{
	struct ifaddrs *list, *ifa;
	uint32_t count = 0, needed, i = 0;

	if (getifaddrs(&list) != 0)
		return ERROR_NO_DATA;
	for (ifa = list; ifa; ifa = ifa->ifa_next)
		if (is_adapter(ifa))
			count++;
	if (count == 0) {
		freeifaddrs(list);
		return ERROR_NO_DATA;
	}
	needed = count * (uint32_t)sizeof(IP_ADAPTER_INFO);
	if (!adapters || *size < needed) {
		*size = needed;
		freeifaddrs(list);
		return ERROR_BUFFER_OVERFLOW;
	}
	for (ifa = list; ifa; ifa = ifa->ifa_next) {
		if (!is_adapter(ifa))
			continue;
		fill_adapter(&adapters[i], ifa);
		adapters[i].Next = i + 1 < count ? &adapters[i + 1] : NULL;
		i++;
	}
	freeifaddrs(list);
	return ERROR_SUCCESS;
}

/* iphlpapi: the hardware address of an IPv4 address, as the ARP table knows it */
uint32_t SendARP(uint32_t destination, uint32_t source, void *mac, uint32_t *length)
{
	char line[512], ip[64], hwaddr[64];
	unsigned int hwtype, flags;
	unsigned char address[6];
	struct in_addr wanted;
	int found = 0;
	FILE *f = open_net_file("arp");

	(void)source;
	wanted.s_addr = destination;
	if (!f)
		return ERROR_BAD_NET_NAME;
	while (!found && fgets(line, sizeof(line), f)) {
		if (sscanf(line, "%63s %x %x %63s", ip, &hwtype, &flags, hwaddr) == 4
				&& (flags & 0x2) && strcmp(ip, inet_ntoa(wanted)) == 0 && parse_mac(hwaddr, address))
			found = 1;
	}
	fclose(f);
	if (!found)
		return ERROR_BAD_NET_NAME;
	if (*length < 6)
		return ERROR_BUFFER_OVERFLOW;
	memcpy(mac, address, 6);
	*length = 6;
	return ERROR_SUCCESS;
}

/* wininet: connected through the LAN while a default route exists */
int InternetGetConnectedState(uint32_t *flags, uint32_t reserved)
{
	struct in_addr gateway;
	int connected = default_gateway(NULL, &gateway);
	(void)reserved;
	if (flags)
		*flags = connected ? INTERNET_CONNECTION_LAN : 0;
	return connected;
}

static void trim(char *s)
{
	char *start = s, *end;
	while (*start == ' ' || *start == '\t')
		start++;
	memmove(s, start, strlen(start) + 1);
	end = s + strlen(s);
	while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
		*--end = 0;
}

/* kernel32: the value of a key in a section of an INI file, or the default */
uint32_t GetPrivateProfileStringA(const char *section, const char *key, const char *def,
		char *value, uint32_t size, const char *file)
{
	char line[1024], *eq;
	const char *result = def ? def : "";
	int in_section = 0;
	FILE *f = fopen(file, "r");

	if (size == 0)
		return 0;
	if (f) {
		while (fgets(line, sizeof(line), f)) {
			trim(line);
			if (line[0] == '[') {
				char *close = strchr(line, ']');
				if (close)
					*close = 0;
				in_section = strcasecmp(line + 1, section) == 0;
			} else if (in_section && (eq = strchr(line, '=')) != NULL) {
				*eq = 0;
				trim(line);
				if (strcasecmp(line, key) == 0) {
					trim(eq + 1);
					strncpy(value, eq + 1, size - 1);
					value[size - 1] = 0;
					fclose(f);
					return (uint32_t)strlen(value);
				}
			}
		}
		fclose(f);
	}
	strncpy(value, result, size - 1);
	value[size - 1] = 0;
	return (uint32_t)strlen(value);
}

/* user32: a stable id per message name, from 0xC000 up */
uint32_t RegisterWindowMessageA(const char *name)
{
	static char *names[256];
	static uint32_t count = 0;
	uint32_t i;
	for (i = 0; i < count; i++)
		if (strcmp(names[i], name) == 0)
			return 0xC000 + i;
	if (count == 256)
		return 0;
	names[count] = strdup(name);
	return 0xC000 + count++;
}

/* user32: no window answers here; a command sent to Skype's window is written to stderr */
intptr_t SendMessageA(void *window, uint32_t message, uintptr_t wparam, intptr_t lparam)
{
	(void)window;
	(void)wparam;
	if (message == WM_COPYDATA && lparam) {
		COPYDATASTRUCT *data = (COPYDATASTRUCT *)lparam;
		fprintf(stderr, "skype stand-in: %.*s\n", (int)data->cbData, (const char *)data->lpData);
		fflush(stderr);
	}
	return 0;
}
